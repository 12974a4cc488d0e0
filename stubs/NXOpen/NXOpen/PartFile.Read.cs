// Stand-in for the CAD host's API (not the host): reading the stand-in's part file (the form is
// described in PartFile.cs and README, "Part files").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NXOpen
{
    internal static partial class PartFile
    {
        /// <summary>Reads the file into the (empty) part; a file not in this form leaves it empty.</summary>
        internal static void Read(Part part, string path)
        {
            string[] lines = File.ReadAllLines(path).Select(l => l.Trim()).ToArray();
            int first = Array.FindIndex(lines, l => l != string.Empty && !l.StartsWith("#"));
            if (first < 0 || lines[first] != Magic) return;
            NXObject current = part;
            Body body = null;
            Drawings.DrawingSheet sheet = null;
            PendingCam cam = null;
            for (int n = first + 1; n <= lines.Length; n++)
            {
                string line = n < lines.Length ? lines[n] : "end";
                if (line == string.Empty || line.StartsWith("#") || line.StartsWith("|")) continue;
                for (int more = n + 1; more < lines.Length && lines[more].StartsWith("|"); more++)
                    line += "\n" + (lines[more].StartsWith("| ") ? lines[more].Substring(2) : lines[more].Substring(1));
                int space = line.IndexOf(' ');
                string key = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                try
                {
                    // A CAM group or operation is made once its kind and places are read.
                    if (cam != null && !PendingCam.Keys.Contains(key))
                    {
                        current = cam.Make(part.CAMSetup);
                        cam = null;
                    }
                    switch (key)
                    {
                        case "end": break;
                        case "units": part.PartUnits = (BasePart.Units)Enum.Parse(typeof(BasePart.Units), rest, true); break;
                        case "attribute": ReadAttribute(current, rest); break;
                        case "expression":
                        {
                            string type = Word(ref rest);
                            int eq = rest.IndexOf('=');
                            current = part.Expressions.CreateExpression(type, rest.Substring(0, eq).Trim() + "=" + rest.Substring(eq + 1).Trim());
                            break;
                        }
                        case "wcs":
                        {
                            double[] v = Numbers(rest, 9), z = StoredGeometry.Cross(v.Skip(3).Take(3).ToArray(), v.Skip(6).ToArray());
                            part.WCS.SetOriginAndMatrix(new Point3d(v[0], v[1], v[2]), new Matrix3x3 { Xx = v[3], Xy = v[4], Xz = v[5], Yx = v[6], Yy = v[7], Yz = v[8], Zx = z[0], Zy = z[1], Zz = z[2] });
                            break;
                        }
                        case "line":
                        {
                            double[] v = Numbers(rest, 6);
                            part.Curves.CreateLine(new Point3d(v[0], v[1], v[2]), new Point3d(v[3], v[4], v[5]));
                            break;
                        }
                        case "body":
                            body = part.Bodies.Add();
                            body.SetName(rest);
                            current = body;
                            break;
                        case "face":
                            Face face = body.AddFace();
                            face.SetName(rest);
                            current = face;
                            break;
                        case "sheetbody": ((Body)current).IsSolidBody = false; break;
                        case "layer": ((DisplayableObject)current).Layer = int.Parse(rest, Inv); break;
                        case "color": ((DisplayableObject)current).Color = int.Parse(rest, Inv); break;
                        case "translucency": ((DisplayableObject)current).Translucency = int.Parse(rest, Inv); break;
                        case "blanked": ((DisplayableObject)current).Blank(); break;
                        case "box":
                            if (current is Body b) b.Box = Numbers(rest, 6); else ((Face)current).Box = Numbers(rest, 6);
                            break;
                        case "type": ((Face)current).SolidFaceType = (Face.FaceType)Enum.Parse(typeof(Face.FaceType), rest, true); break;
                        case "point": ((Face)current).Point = Numbers(rest, 3); break;
                        case "normal": ((Face)current).Normal = Numbers(rest, 3); break;
                        case "radius": ((Face)current).Radius = double.Parse(rest, Inv); break;
                        case "reversed": ((Face)current).Reversed = true; break;
                        case "csys":
                            current = part.CoordinateSystems.CreateCoordinateSystem(new Point3d(), new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 }, false);
                            current.SetName(rest);
                            break;
                        case "origin":
                            if (current is CoordinateSystem c) c.Origin = StoredGeometry.ToPoint(Numbers(rest, 3));
                            else if (current is Annotations.Annotation a) a.AnnotationOrigin = StoredGeometry.ToPoint(Numbers(rest, 3));
                            else { View v = (View)current; v.SetRotationTranslationScale(v.Matrix, StoredGeometry.ToPoint(Numbers(rest, 3)), v.Scale); }
                            break;
                        case "matrix":
                            if (current is CoordinateSystem cs) cs.Orientation.Element = Matrix(rest);
                            else if (current is Assemblies.Component co) co.Orientation = Matrix(rest);
                            else { View v = (View)current; v.SetRotationTranslationScale(Matrix(rest), v.Origin, v.Scale); }
                            break;
                        case "component":
                        {
                            var component = new Assemblies.Component { OwningPart = part, DisplayName = rest };
                            part.ComponentAssembly.AddChild(component);
                            current = component;
                            break;
                        }
                        case "file":
                        {
                            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), rest);
                            PartLoadStatus status;
                            ((Assemblies.Component)current).Prototype = File.Exists(file) ? Session.GetSession().Parts.OpenBase(file, out status) : Session.GetSession().Parts.Add(file);
                            break;
                        }
                        case "position": ((Assemblies.Component)current).Position = StoredGeometry.ToPoint(Numbers(rest, 3)); break;
                        case "referenceset": ((Assemblies.Component)current).ReferenceSet = rest; break;
                        case "suppressed": ((Assemblies.Component)current).IsSuppressed = true; break;
                        case "sheet":
                            sheet = new Drawings.DraftingDrawingSheet { OwningPart = part };
                            sheet.SetName(rest);
                            part.DrawingSheets.sheets.Add(sheet);
                            // The part opens on its first sheet, as the host reopens the sheet last shown.
                            if (part.DrawingSheets.CurrentDrawingSheet == null) part.DrawingSheets.CurrentDrawingSheet = sheet;
                            current = sheet;
                            break;
                        case "size":
                        {
                            double[] size = Numbers(rest, 2);
                            sheet.Height = size[0];
                            sheet.Length = size[1];
                            break;
                        }
                        case "template": sheet.TemplateLocation = rest; break;
                        case "scale":
                            if (current is View scaled) scaled.SetScale(double.Parse(rest, Inv));
                            else { double[] scale = Numbers(rest, 2); sheet.ScaleNumerator = scale[0]; sheet.ScaleDenominator = scale[1]; }
                            break;
                        case "view":
                            current = new Drawings.BaseView { OwningPart = part, Sheet = sheet };
                            current.SetName(rest);
                            break;
                        case "kind":
                        {
                            var old = (Drawings.DraftingView)current;
                            Drawings.DraftingView view = rest == "projected" ? new Drawings.ProjectedView() : rest == "base" ? new Drawings.BaseView() : new Drawings.DraftingView();
                            view.OwningPart = part;
                            view.Sheet = sheet;
                            view.SetName(old.Name);
                            Utilities.NXObjectManager.Unregister(old.Tag);
                            current = view;
                            break;
                        }
                        case "note":
                            current = new Annotations.Note { OwningPart = part };
                            current.SetName(rest);
                            break;
                        case "text": ((Annotations.Annotation)current).text.Add(rest); break;
                        case "camsetup": current = part.CreateCamSetup(rest); break;
                        case "program":
                        case "tool":
                        case "geometry":
                        case "method":
                        case "operation":
                            cam = new PendingCam { Kind = key, Name = rest };
                            break;
                        case "parent":
                            if (cam == null) ((Drawings.ProjectedView)current).ParentView = sheet.GetDraftingViews().First(x => x.Name == rest);
                            else if (cam.Kind != "operation") cam.Parents[cam.Kind] = rest;
                            else cam.Parents[Word(ref rest)] = rest;
                            break;
                        case "subtype":
                            cam.Template = Word(ref rest);
                            cam.Subtype = rest;
                            break;
                        case "status": ((CAM.Operation)current).status = (CAM.CAMObject.Status)Enum.Parse(typeof(CAM.CAMObject.Status), rest, true); break;
                        case "toolpath":
                        {
                            double[] t = Numbers(rest, 2);
                            ((CAM.Operation)current).toolpathTime = t[0];
                            ((CAM.Operation)current).toolpathLength = t[1];
                            break;
                        }
                        case "cutlevel":
                        {
                            double[] z = Numbers(rest, 2);
                            Dictionary<Tag, List<UF.CutLevelSingle>> kept = UF.UFSession.GetUFSession().CutLevels.levels;
                            if (!kept.ContainsKey(current.Tag)) kept[current.Tag] = new List<UF.CutLevelSingle>();
                            kept[current.Tag].Add(new UF.CutLevelSingle { z_level = z[0], local_cut_depth = z[1] });
                            break;
                        }
                        case "value":
                        {
                            string name = Word(ref rest), type = Word(ref rest);
                            if (type == "real") ((CAM.CAMObject)current).Parameter<CAM.InheritableDoubleBuilder>(name).Value = double.Parse(rest, Inv);
                            else ((CAM.CAMObject)current).Parameter<CAM.InheritableIntBuilder>(name).Value = int.Parse(rest, Inv);
                            break;
                        }
                        case "mcs":
                        {
                            double[] m = Numbers(rest, 12);
                            var mcs = new CartesianCoordinateSystem { OwningPart = part, Origin = StoredGeometry.ToPoint(m), IsTemporary = true };
                            mcs.Orientation.Element = Matrix(string.Join(" ", m.Skip(3).Select(Number)));
                            ((CAM.CAMObject)current).Parameter<CAM.ParamSlot<CartesianCoordinateSystem>>("Mcs").Value = mcs;
                            break;
                        }
                        case "param":
                        {
                            int index = int.Parse(Word(ref rest), Inv);
                            string type = Word(ref rest);
                            Dictionary<int, object> values = UF.UFSession.GetUFSession().Param.Of(current.Tag);
                            values[index] = type == "real" ? double.Parse(rest, Inv) : type == "integer" ? int.Parse(rest, Inv)
                                : type == "numbers" ? (object)Numbers(rest, rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length) : rest;
                            break;
                        }
                        default: throw new FormatException("unknown item \"" + key + "\"");
                    }
                }
                catch (Exception ex) when (!(ex is NXException))
                {
                    throw new NXException(path + " line " + (n + 1) + ": " + ex.Message + " (" + line + ")");
                }
            }
        }

        /// <summary>The bodies a part file holds (with their faces) taken into part, as an import
        /// brings them; none when the file is not in this form.</summary>
        internal static Body[] ImportBodies(Part part, string path)
        {
            Part source = new Part { FullPath = path };
            source.OwningPart = source;
            Read(source, path);
            Body[] bodies = source.Bodies.ToArray();
            foreach (Body body in bodies)
            {
                part.Bodies.Adopt(body);
                foreach (Face face in body.GetFaces()) face.OwningPart = part;
            }
            return bodies;
        }

        /// <summary>
        /// A CAM group or operation being read: its class follows its subtype (an MCS geometry
        /// group, an operation's kind), so it is made when its lines of kind and places end.
        /// </summary>
        private sealed class PendingCam
        {
            internal static readonly string[] Keys = { "subtype", "parent" };

            internal string Kind, Name, Template = string.Empty, Subtype = string.Empty;

            /// <summary>The group it sits in, by view word ("parent NAME" of a group is in its own view; "parent VIEW NAME" of an operation).</summary>
            internal readonly Dictionary<string, string> Parents = new Dictionary<string, string>();

            internal CAM.CAMObject Make(CAM.CAMSetup setup)
            {
                Dictionary<string, CAM.CAMSetup.View> views = Enum.GetValues(typeof(CAM.CAMSetup.View)).Cast<CAM.CAMSetup.View>().ToDictionary(ViewWord);
                Func<string, CAM.NCGroup> group = word => Parents.ContainsKey(word) ? setup.CAMGroupCollection.FindObject(Parents[word]) : setup.GetRoot(views[word]);
                if (Kind == "operation")
                {
                    CAM.Operation op = setup.CAMOperationCollection.MakeOperation(CAM.OperationCollection.KindOf(Subtype), Template, Subtype, Name);
                    foreach (var view in views) CAM.CAMSetup.Place(view.Value, op, group(view.Key), CAM.CAMSetup.Paste.Inside);
                    return op;
                }
                Type type = Kind == "tool" ? typeof(CAM.Tool) : Kind == "method" ? typeof(CAM.Method) : Kind == "program" ? typeof(CAM.NCGroup)
                    : Subtype == "MCS" ? typeof(CAM.OrientGeometry) : typeof(CAM.FeatureGeometry);
                CAM.NCGroup made = setup.CAMGroupCollection.MakeGroup(type, group(Kind), views[Kind], Name);
                made.TypeName = Template;
                made.SubtypeName = Subtype;
                return made;
            }
        }

        private static Matrix3x3 Matrix(string text)
        {
            double[] m = Numbers(text, 9);
            return new Matrix3x3 { Xx = m[0], Xy = m[1], Xz = m[2], Yx = m[3], Yy = m[4], Yz = m[5], Zx = m[6], Zy = m[7], Zz = m[8] };
        }

        private static void ReadAttribute(NXObject o, string rest)
        {
            var type = (NXObject.AttributeType)Enum.Parse(typeof(NXObject.AttributeType), Word(ref rest), true);
            int eq = rest.IndexOf('=');
            string title = rest.Substring(0, eq).Trim(), category = string.Empty;
            if (title.StartsWith("[") && title.IndexOf(']') > 0)
            {
                category = title.Substring(1, title.IndexOf(']') - 1);
                title = title.Substring(title.IndexOf(']') + 1).Trim();
            }
            var a = new NXObject.AttributeInformation { Type = type, Title = title, Category = category };
            string value = rest.Substring(eq + 1).Trim();
            switch (type)
            {
                case NXObject.AttributeType.Boolean: a.BooleanValue = bool.Parse(value); break;
                case NXObject.AttributeType.Integer: a.IntegerValue = int.Parse(value, Inv); break;
                case NXObject.AttributeType.Real: a.RealValue = double.Parse(value, Inv); break;
                case NXObject.AttributeType.Time: a.TimeValue = value; break;
                case NXObject.AttributeType.Reference: a.ReferenceValue = value; break;
                default: a.StringValue = value; break;
            }
            o.SetUserAttribute(a, Update.Option.Now);
        }

        private static string Word(ref string rest)
        {
            int space = rest.IndexOf(' ');
            string word = space < 0 ? rest : rest.Substring(0, space);
            rest = space < 0 ? string.Empty : rest.Substring(space + 1).Trim();
            return word;
        }

        internal static double[] Numbers(string text, int count)
        {
            double[] values = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, Inv)).ToArray();
            if (values.Length != count) throw new FormatException(count + " numbers expected");
            return values;
        }
    }
}
