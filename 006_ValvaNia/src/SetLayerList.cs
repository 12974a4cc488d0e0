/*
 * Keeps a list of closed layers and turns it into layer states for a part, or into a range string
 * such as "1-4,6-256" for export masks. Wklay maps a layer to 0 when it is in Closelayer and to
 * itself otherwise; GetOpenLayerStr and SetPrtLayer both rely on it. GetPath and UGPath supply
 * folders, and MoldClass collects a mould's id, parts and written files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NXOpen.Utilities;
using NXOpen.Features;
using ValvaNia.Utils.Data;
using System.Windows.Forms;
using NXOpen;

public class SetLayerList
{
    /// <summary>
    /// 关闭的层
    /// </summary>
    public List<int> Closelayer { get; set; } = new List<int>();

    public string SavePath { get; set; }

    /// <summary>
    /// With SavePath set, the folder is SavePath joined with the mould id and created when missing;
    /// otherwise it is the folder holding the part file.
    /// </summary>
    public string GetPath(string prtfilename, string mouldid)
    {
        string path;
        if (!string.IsNullOrEmpty(this.SavePath))
        {
            path = Path.Combine(this.SavePath, mouldid);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        else
        {
            FileInfo fileInfo = new FileInfo(prtfilename);
            path = fileInfo.DirectoryName;
        }
        return path;
    }

    public string UGPath
    {
        get
        {
            // FileInfo treats the startup folder as a file, so Directory is its parent, e.g.
            // Root\Bin yields Root.
            FileInfo fileInfo = new FileInfo(Application.StartupPath);
            return fileInfo.Directory.FullName;
        }
    }

    /// <summary>
    /// 获取打开的层
    /// </summary>
    /// <returns></returns>
    public string GetOpenLayerStr()
    {
        // closedLayer holds a layer just found closed, and rangeStart the layer where the current
        // run began. isentirelayer stays true from a closed layer until an open layer is appended
        // after it.
        int closedLayer = 0;
        int rangeStart = 1;
        bool isentirelayer = false;
        string openLayers = "";
        //如果有关掉的层不为空，则取反
        if (Closelayer.Count > 0)
        {
            //把集合先排个序
            Closelayer.Sort();
            for (int i = 1; i <= 256; i++)
            {
                if (Wklay(i) == 0)
                {
                    closedLayer = i;
                    isentirelayer = true;
                }

                if (openLayers == "" && closedLayer == 0)
                {
                    openLayers = i.ToString();
                    rangeStart = i;
                    continue;
                }
                if (closedLayer > 0)
                {
                    // A run longer than two layers closes as a range. For example, with Closelayer
                    // {5}, "1" becomes "1-4" at i = 5, then ",6" is added, and finally "-256",
                    // giving "1-4,6-256".
                    if (i - rangeStart > 2)
                    {
                        openLayers = openLayers + "-" + (i - 1);
                    }
                    else if (rangeStart == 1 && i - rangeStart == 2)
                    {
                        // When the first run is only layers 1 and 2, e.g. closed {3}, the result
                        // starts "1,2".
                        openLayers = openLayers + "," + (i - 1);
                    }

                    closedLayer = 0;
                    rangeStart = i;
                }
                else if (rangeStart > 1 && i - rangeStart == 1)
                {
                    openLayers = openLayers + "," + i;
                    isentirelayer = false;
                }
                else if (i == 256 && !isentirelayer)
                {
                    // The tail up to 256 is written only when no closed layer has been seen since
                    // the last open layer was appended.
                    openLayers = openLayers + "-" + i;
                }
            }
            return openLayers;
        }
        else
        {
            return "1-256";
        }
    }

    /// <summary>
    /// Hides closed layers and makes non-empty open layers selectable; a closed work layer first
    /// hands the work layer to an open layer.
    /// </summary>
    public void SetPrtLayer(NXOpen.Part workpart)
    {
        Random rd = new Random();
        for (int i = 1; i <= 256; i++)
        {
            int openLayer = Wklay(i);
            if (openLayer == 0 && i == workpart.Layers.WorkLayer)

            {
                int newWorkLayer;
                do
                {
                    // Next(1, 257) draws 1 to 256, repeating until Wklay gives an open layer.
                    newWorkLayer = Wklay(rd.Next(1, 257));
                } while (newWorkLayer <= 0);

                // A closed layer that is the current work layer hands the work layer to the
                // randomly drawn open layer and is then hidden.
                workpart.Layers.SetState(newWorkLayer, Layer.State.WorkLayer);
                workpart.Layers.SetState(i, Layer.State.Hidden);
            }
            else if (openLayer == 0)
            {
                workpart.Layers.SetState(i, Layer.State.Hidden);
            }
            else if (workpart.Layers.GetAllObjectsOnLayer(i).Length != 0 && i != workpart.Layers.WorkLayer)
            {
                workpart.Layers.SetState(i, Layer.State.Selectable);
            }
        }
    }

    private int Wklay(int layer)
    {
        // An empty Closelayer returns the layer unchanged.
        for (int i = 0; i < Closelayer.Count; i++)
        {
            if (layer == Closelayer[i])
            {
                return 0;
            }
            //最后一次循环
            if (i == Closelayer.Count - 1)
            {
                return layer;
            }
        }
        return layer;
    }

    /// <summary>
    /// Carries one mould's id and parts, plus the paths each exporter appends to Files.
    /// </summary>
    public class MoldClass
    {

        public string Mouldid { get; set; }
        public List<Part> Parts { get; set; } = new List<Part>();
        public List<string> Files { get; set; } = new List<string>();
    }
}
