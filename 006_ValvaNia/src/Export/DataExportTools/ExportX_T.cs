/*
 * Exports the bodies of one item's component prototype to a file through the UF session's
 * Ps.ExportData. The constructor captures the item and format. The caller then sets InputFile,
 * Destination and the rename settings before calling Export. Export builds the output name through
 * PubExportTools.Get3DOutFileName, makes the prototype the displayed part, exports all of its body
 * tags and waits for the file to appear. Export never throws; every failure becomes a message in
 * Errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ValvaNia.Export.DataExportTools
{
    internal class ExportX_T
    {
        private ExportTypeEnum exportType;

        /// <summary>
        /// The item being exported; Export casts its NXObject to an assembly Component.
        /// </summary>
        private ExportData owner;

        public string Destination { get; set; }

        public string InputFile { get; set; }

        public List<string> Errors { get; set; }

        public string DisplayText { get; set; }

        public int CurrentIndex { get; set; }

        public int TotalCount { get; set; }

        public bool AfterExportRenamed { get; set; }

        public string LookCharacters { get; set; }

        public string ReplaceCharacters { get; set; }

        public bool IsExported { get; set; }

        public ExportX_T(ExportData owner, ExportTypeEnum exportType)
        {
            this.owner = owner;
            this.exportType = exportType;
            this.DisplayText = owner.DisplayName;
            // Errors starts empty and only grows, so one instance that runs Export twice keeps the
            // messages from both runs.
            this.Errors = new List<string>();
        }

        /// <summary>
        /// The mode argument is not read by this method.
        /// </summary>
        public void Export(int mode)
        {
            try
            {
                // The name is built before InputFile is checked. An empty InputFile yields an
                // empty name and deletes nothing, and the check below then reports it.
                string outFileName = PubExportTools.Get3DOutFileName(this.InputFile, this.Destination, this.AfterExportRenamed, this.LookCharacters, this.ReplaceCharacters, this.exportType);
                bool noInputFile = string.IsNullOrEmpty(this.InputFile);
                if (noInputFile)
                {
                    this.Errors.Add("Input File cannot be empty!");
                }
                else
                {
                    bool noOutFileName = string.IsNullOrEmpty(outFileName);
                    if (noOutFileName)
                    {
                        this.Errors.Add("Input File cannot be empty!");
                    }
                    else
                    {
                        NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)this.owner.NXObject;
                        NXOpen.PartLoadStatus PartLoadStatus;
                        NXOpen.Session session = NXOpen.Session.GetSession();
                        NXOpen.PartCollection parts = session.Parts;
                        NXOpen.Part prototype = (NXOpen.Part)component.Prototype;
                        // Displaying the prototype is what scopes the body list below to that
                        // part. The prototype stays displayed after Export returns.
                        parts.SetDisplay(prototype, true, true, out PartLoadStatus);
                        List<NXOpen.Tag> bodyTags = new List<NXOpen.Tag>();
                        // Every body of the displayed part is collected. None is filtered by
                        // layer, type or visibility.
                        foreach (NXOpen.NXObject nxobject in NXOpen.Session.GetSession().Parts.Display.Bodies)
                        {
                            bodyTags.Add(nxobject.Tag);
                        }
                        NXOpen.UF.UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
                        ufsession.Ps.ExportData(bodyTags.ToArray(), outFileName);
                        // The export call may return before the file exists. Polling once a second
                        // holds this method until the file is present or the wait runs out, so
                        // callers see a finished file or an entry in Errors.
                        int waitedSeconds = 0;
                        // For example, a file that appears after 3 seconds ends the loop at
                        // waitedSeconds 3. A file that never appears costs 60 seconds before the
                        // error is added.
                        while (!File.Exists(outFileName) && waitedSeconds < 60)
                        {
                            Thread.Sleep(1000);
                            waitedSeconds++;
                        }
                        if (!File.Exists(outFileName))
                        {
                            this.Errors.Add("Export file was not created!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the casts or SetDisplay, is kept only as its
                // message and is not rethrown.
                this.Errors.Add(ex.Message);
            }
        }
    }
}
