/*
 * Copies a picked solid body onto a chosen layer and places the copy in a new position and
 * orientation. After the body pick and the dialog, it fills two nine-element frames. One is an
 * identity reference at the origin; the other is a destination whose height and X direction come
 * from the dialog options and the body's box. Both go to TransformObject in copy mode, after which
 * the target layer's status is set and other layers may be made inactive. Any exception is shown
 * with its message and stack trace.
 */
using System;
using System.Linq;
using System.Resources;
using System.IO.Compression;
using NXOpen.Utilities;
using ValvaNia.Utils.Data;
using NXOpen;
using static NXOpen.UF.UFDisp;
using ufs = NXOpen.UF.UFSession;
using ValvaNia.Utils;

public class ElectrodeTrans
{
    static ufs ufs = ufs.GetUFSession();
    public class EleData
    {
        public DetailedBox EleBox { get; set; }
    }
    public static void Trans()
    {
        if (Session.GetSession().Parts.Work == null)
        {
            UI.GetUI().NXMessageBox.Show(ValvaNia.CreateGroup.CreateGroupRes.Tip, NXMessageBox.DialogType.Warning, ValvaNia.CreateGroup.CreateGroupRes.Please_open_a_file);
            return;
        }
        try
        {
            Tag tag = SelectObjtctTools.SelectObject(ValvaNia.CreateGroup.CreateGroupRes.Select_Solid, ValvaNia.CreateGroup.CreateGroupRes.Select, SelectObjtctTools.SelectTypeEnum.Body);
            if (tag == Tag.Null)
            {
                return;
            }
            ValvaNia.ElectrodeTrans.ElectrodeTransDialog form = new ValvaNia.ElectrodeTrans.ElectrodeTransDialog();
            if (form.Show(null) != Selection.Response.Ok)
            {
                return;
            }

            int toglayer = form.Layer;
            // Only layers 1 to 255 are taken from the dialog; any other value falls back to the
            // current work layer, which overwrites the 1 assigned first.
            if (toglayer < 1 || toglayer > 255)
            {
                toglayer = 1;
                ufs.Layer.AskWorkLayer(out toglayer);
            }

            EleData eleData = GetEleData(tag);
            // Each frame holds origin X,Y,Z in slots 0-2, the X axis in 3-5 and the Y axis in 6-8.
            double[] refCsys = new double[9];
            double[] destCsys = new double[9];

            //set plate move
            destCsys[0] = 0;
            destCsys[1] = 0;
            if (form.ToTop)
            {
                destCsys[2] = eleData.EleBox.WcsMaxZ;
            }
            else
            {
                destCsys[2] = 0;
            }
            // Rotation applies only when the box is wider than long. For example, width 80 and
            // length 50 give X axis (0,1,0) and Y axis (-1,0,0), a quarter turn about Z; otherwise
            // the axes stay absolute.
            if (eleData.EleBox.WcsWidth > eleData.EleBox.WcsLength && form.RotateLongToX)
            {
                destCsys[3] = 0;
                destCsys[4] = 1;
                destCsys[5] = 0;
                destCsys[6] = -1;
                destCsys[7] = 0;
                destCsys[8] = 0;
            }
            else
            {
                destCsys[3] = 1;
                destCsys[4] = 0;
                destCsys[5] = 0;
                destCsys[6] = 0;
                destCsys[7] = 1;
                destCsys[8] = 0;
            }
            //set WCS

            refCsys[0] = 0;
            // The reference is the absolute frame, so the destination frame alone decides where
            // the copy lands.
            refCsys[1] = 0;
            refCsys[2] = 0;
            refCsys[3] = 1;
            refCsys[4] = 0;
            refCsys[5] = 0;
            refCsys[6] = 0;
            refCsys[7] = 1;
            refCsys[8] = 0;

            //start move
            TransformObject transformObject = new TransformObject(new Tag[] { tag }, TransformObject.TransTypeEnum.copy, toglayer);
            transformObject.CsysMove(refCsys, destCsys);
            if (form.SetWorkLayer)
            {
                ufs.Layer.SetStatus(toglayer, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);
            }
            else
            {
                ufs.Layer.SetStatus(toglayer, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);
            }
            // Runs after the target layer's status is set, so when it was made the work layer it
            // is the one left alone.
            if (form.CloseOtherLayer)
            {
                ufs.Layer.SetAllButWork(NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
            }

        }
        catch (Exception ex)
        {
            NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.CreateGroup.CreateGroupRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
        }

    }

    public static EleData GetEleData(Tag EleBodyTag)
    {
        EleData eleData = new EleData();
        eleData.EleBox = new DetailedBox(EleBodyTag, Tag.Null);
        return eleData;
    }

}
