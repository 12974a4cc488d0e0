    /*
     * Shows a dialog pre-filled with 100 for length, width and height. When the user confirms with
     * OK, it builds one block body in the work part from the point and sizes that the dialog wrote
     * back into the shared data object.
     */
    using ValvaNia.Base;
    using ValvaNia.ElectrodeAssembly;
    using NXOpen;
    using NXOpen.BlockStyler;
    using NXOpen.UF;

    namespace ValvaNia.ET.CreateBox
    {
        public class CreateBox
        {
            public static void Main()
            {
                Session theSession = Session.GetSession();
                CreateBoxDialog cd = new CreateBoxDialog();
                cd.Data = new CreateBoxData();
                cd.Data.Length = 100;
                cd.Data.Width = 100;
                cd.Data.Height = 100;
                if (cd.Show() == NXOpen.Selection.Response.Ok)
                {
                    CreateBoxa(cd.Data);
                }
            }

            public static void CreateBoxa(CreateBoxData data)
            {
                FeatureSigns type = FeatureSigns.Nullsign;
                double[] p3 = new double[] { data.p3.X, data.p3.Y, data.p3.Z };
                string[] length = new string[] { data.Length.ToString(), data.Width.ToString(), data.Height.ToString() };
                Tag tag = Tag.Null;
                // The corner is p3 and the sizes go in as strings in length, width, height order;
                // the returned feature tag is not kept.
                UFSession.GetUFSession().Modl.CreateBlock1(type, p3, length, out tag);
            }
        }
    }
