/*
 * Finds the first electrode body in the work part and colours each of its faces by the Z part of
 * its WCS direction, writing each Z value and face type to the debug output. Main runs this
 * colouring before showing ElectrodeProgramDialog, so when no electrode body exists the exception
 * stops the dialog from opening.
 */
using ValvaNia.Base;
using ValvaNia.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.CAM
{

    public class ElectrodeProgram
    {
        public static void Main()
        {
            var dataContext = new ElectrodeProgramData();
            dataContext.InitData();

            ElectrodeProgramDialog dialogBase = new ElectrodeProgramDialog();
            dialogBase.Show();
        }
    }
    public class ElectrodeProgramData
    {
        /// <summary>
        /// Set at the start of InitData, so InitData must run before anything uses it.
        /// </summary>
        protected NXOpen.UF.UFSession ufs = null;
        public void InitData()
        {
            ufs = UFSession.GetUFSession();
            Body body = null;
            // Bodies are scanned in the work part's order and the loop stops at the first one
            // IsElectrode accepts, so only that body is coloured.
            foreach (Body item in Session.GetSession().Parts.Work.Bodies.ToArray())
            {
                if (Utils.PropertyTool.IsElectrode(item))
                {
                    body = item;
                    break;
                }
            }
            if (body == null)
                throw new Exception("Electrode body is nothing!");
            Face[] camFaces = body.GetFaces();
            Edge[] camEdges = body.GetEdges();
            List<Data.CamFace> camFacetTags = new List<Data.CamFace>();
            foreach (Face camFace in camFaces)
            {
                Data.CamFace camFaceTag = new Data.CamFace(camFace);
                camFacetTags.Add(camFaceTag);
                // Only faces that are not BoundedPlane get dir computed and converted here; a
                // BoundedPlane face keeps whatever WcsDirection CamFace gave it.
                if (camFaceTag.FaceType != ValvaNia.Utils.Data.FaceTypeEnum.BoundedPlane)
                {
                    camFaceTag.dir = Utils.CalcTools.GetFaceVector(camFace);
                    camFaceTag.DirToWcsDirection();
                }


                // Z is compared for exact equality, so a Z of 0.0001 goes to the upward branch,
                // not here.
                if (camFaceTag.WcsDirection[2] == 0)// XY侧面
                {
                    ufs.Obj.SetColor(camFaceTag.NxTag, 211); // 橙黄    
                }
                else if (camFaceTag.WcsDirection[2] > 0)
                {
                    // Upward faces split at 0.5: a Z of 0.7 gets 108, while 0.3 or exactly 0.5
                    // gets 103.
                    if (camFaceTag.WcsDirection[2] > 0.5)
                    {
                        ufs.Obj.SetColor(camFaceTag.NxTag, 108);//红
                    }
                    else
                    {
                        ufs.Obj.SetColor(camFaceTag.NxTag, 103);//黄
                    }
                }
                else if (camFaceTag.WcsDirection[2] < 0)
                {
                    ufs.Obj.SetColor(camFaceTag.NxTag, 181); // 绿
                }

                System.Diagnostics.Debug.WriteLine(string.Format("{0},{1}", camFaceTag.WcsDirection[2], camFaceTag.FaceType.ToString()));
            }
            System.Diagnostics.Debug.WriteLine("");

        }

    }

}
