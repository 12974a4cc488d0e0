/*
 * Base class for the exporters. It holds the closed layer numbers, an optional save folder and
 * MoldClass, which gathers parts and output file paths. GetPath picks the output folder,
 * GetOpenLayerStr turns the layers 1 to 256 that are not closed into a range string, and
 * SetPrtLayer applies the same list to a part's layer states. Both go through checkCloseLayer,
 * which returns 0 for a closed layer and the layer number otherwise.
 */
using System;
using System.Collections.Generic;
using ValvaNia.Utils;
using System.IO;
using NXOpen;

namespace ValvaNia.Public.PdfWindow
{
    public class SetLayerList
    {
        public SetLayerList()
        {
            _closelayer = new List<int>();
        }

        private List<int> _closelayer;
        /// <summary>
        /// Layers to keep out of exports; GetOpenLayerStr sorts this list in place.
        /// </summary>
        public List<int> Closelayer { get => _closelayer; set => _closelayer = value; }

        private string _savePath;

        public string  SavePath { get => _savePath; set => _savePath = value; }

        /// <summary>
        /// Per-mould record: Mouldid names the output subfolder, and Files collects the paths
        /// written by both exporters.
        /// </summary>
        public class MoldClass {

            public MoldClass()
            {
                _parts = new List<Part>();
                _files = new List<string>();
            }

            private List<Part> _parts;
            public List<Part> Parts { get => _parts; set => _parts = value; }

            private string _mouldid;

            public string Mouldid { get => _mouldid; set => _mouldid = value; }
            private List<string> _files;

            public List<string> Files { get => _files; set => _files = value; }
        }

        /// <summary>
        /// When SavePath is set, returns SavePath combined with mouldid and creates that folder if
        /// it is missing. For example, Out and M1 give Out\M1. Otherwise it returns the part file's
        /// directory and ignores mouldid.
        /// </summary>
        public string GetPath(string prtfilename, string mouldid) {

            string savePath;
            if (!string.IsNullOrEmpty(SavePath))
            {
                savePath = System.IO.Path.Combine(SavePath, mouldid);

                if (!System.IO.Directory.Exists(savePath))
                {
                    System.IO.Directory.CreateDirectory(savePath);
                }
            }
            else
            {
                FileInfo prtInfo = new FileInfo(prtfilename);
                savePath = prtInfo.DirectoryName;
            }

            return savePath;
        }

        /// <summary>
        /// FileInfo on a folder path makes Directory the folder above it, so a startup folder
        /// ...\A\B gives ...\A.
        /// </summary>
        public string UGPath
        {
            get
            {
                var startUG = new FileInfo(System.Windows.Forms.Application.StartupPath);
                return startUG.Directory.FullName;
            }
        }

        /// <summary>
        /// An empty Closelayer gives "1-256". Otherwise the loop walks layers 1 to 256, starts the
        /// string at the first open layer and appends ranges and single layers as closed layers
        /// break the runs. Trace for {5}: layer 1 adds "1", layer 5 adds "-4", layer 6 adds ",6"
        /// and layer 256 adds "-256", giving "1-4,6-256".
        /// </summary>
        public string GetOpenLayerStr()
        {
            int iKeepout = 0;
            int firstLayerIdx = 1;
            int checkL = 0;
            string openLayStr = "";

            if (Closelayer.Count > 0)
            {
                Closelayer.Sort();
                // iKeepout and checkL record a closed layer just met; firstLayerIdx holds the
                // layer before the current open run (0 at the start, 5 after closed layer 5).
                for(int i = 1; i <= 256; i++)
                {
                    if(checkCloseLayer(i) == 0)
                    {
                        checkL = iKeepout = i;
                        
                    }

                    if (openLayStr == "" && iKeepout == 0)
                    {
                        openLayStr += i;
                        firstLayerIdx = i - 1;
                        checkL = 0;
                        
                    }
                    else if(iKeepout > 0){
                        if (i - firstLayerIdx > 2)
                        {
                            openLayStr += "-" + (i - 1);
                        }
                        else if (checkL == 0)
                        {
                            openLayStr += "," + (i - 1);
                        }
                        iKeepout = 0;
                        firstLayerIdx = i; ;
                    }
                    else if (firstLayerIdx > 1 && i - firstLayerIdx == 1) {
                        openLayStr += "," + i;
                        checkL = 0;
                    }
                    else if (i == 256 && checkL == 0) {
                        openLayStr += "-" + i;
                    }
                }
                return openLayStr;
            }
            else return "1-256";
        }

        /// <summary>
        /// For layers 1 to 256, closed layers are hidden and open non-work layers holding objects
        /// become selectable; empty open layers keep their state.
        /// </summary>
        public void SetPrtLayer(Part workpart) {

           

            Random rd = new Random();

            for (int i = 1; i <= 256; i++)
            {



                int openLayer =  checkCloseLayer(i);

                // A closed work layer cannot be hidden, so a randomly drawn open layer becomes the
                // work layer and the closed layer is then hidden.
                if (openLayer == 0 && i == workpart.Layers.WorkLayer)
                {
                    int resetLayer; 
                    
                    do
                    {
                        // rd.Next(1,257) yields 1 to 256, and checkCloseLayer returns 0 for closed
                        // layers, so the loop repeats until it draws an open layer.
                        resetLayer = checkCloseLayer(rd.Next(1,257));  
                    }
                    while (resetLayer <= 0);

                    workpart.Layers.SetState(resetLayer, Layer.State.WorkLayer);
                    workpart.Layers.SetState(i, Layer.State.Hidden);

                }
                else if (openLayer == 0)
                {
                    workpart.Layers.SetState(i, Layer.State.Hidden);
                }
                else if (workpart.Layers.GetAllObjectsOnLayer(i).Length !=0 && i != workpart.Layers.WorkLayer) {
                    workpart.Layers.SetState(i, Layer.State.Selectable);
                }
            }
        }

       

        /// <summary>
        /// A linear scan, so list order does not matter; an empty list returns the layer number
        /// unchanged.
        /// </summary>
        private int checkCloseLayer(int layer) {
            for (int x = 0; x < Closelayer.Count; ++x) {
                if (layer == Closelayer[x]) {
                    return 0;
                }
                else if (x == Closelayer.Count - 1) {
                    return layer;
                    
                }
            }
            return layer;
        }

       
    }
}
