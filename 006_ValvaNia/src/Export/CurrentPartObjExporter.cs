/*
 * Exports the solid bodies of the part displayed in NX as a triangle mesh in OBJ format, with a
 * matching MTL file and a CSV report on each face. The input is either the whole part with its
 * loaded assembly components, or a selection of bodies and faces. The public overloads fill in
 * defaults and call ExportCore. ExportCore checks the inputs, builds a list of BodyInstance
 * records, and passes each one to WriteBody. WriteBody facets the whole body through
 * WriteFacetedGeometry, then retries each face that got no triangles at tighter tolerances. One
 * running vertex count, one material table keyed by NX color index, and one face report list are
 * shared by every body. Output goes to temporary files first, which are moved into place at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace ValvaNia.Export
{
    public static class CurrentPartObjExporter
    {
        /// <summary>
        /// Used when no angular tolerance is given. ExportCore accepts only finite values strictly
        /// between 0 and 180 degrees.
        /// </summary>
        private const double DefaultAngularToleranceDegrees = 12.0;

        /// <summary>
        /// Exports the whole displayed part together with its assembly components. It passes a null
        /// unit, so the output unit is the part's own unit. It uses absolute coordinates and writes
        /// one OBJ group per component.
        /// </summary>
        public static void Export(string objPath, double chordalToleranceMm = 0.05)
        {
            ExportCore(objPath, null, null, chordalToleranceMm, DefaultAngularToleranceDegrees,
                ObjCoordinateSystem.Absolute, false);
        }

        public static void Export(
            string objPath,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm)
        {
            // Delegates with absolute coordinates. Each overload in this chain adds one default
            // until the full overload calls ExportCore.
            Export(objPath, outputUnit, chordalToleranceMm, ObjCoordinateSystem.Absolute);
        }

        public static void Export(
            string objPath,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem)
        {
            Export(objPath, outputUnit, chordalToleranceMm, coordinateSystem, false);
        }

        public static void Export(
            string objPath,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly)
        {
            Export(objPath, outputUnit, chordalToleranceMm, coordinateSystem, flattenAssembly,
                DefaultAngularToleranceDegrees);
        }

        /// <summary>
        /// Passing a null selection makes ExportCore collect the displayed part's own bodies and
        /// also walk every loaded assembly component.
        /// </summary>
        public static void Export(
            string objPath,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly,
            double angularToleranceDegrees)
        {
            ExportCore(objPath, null, outputUnit, chordalToleranceMm, angularToleranceDegrees,
                coordinateSystem, flattenAssembly);
        }

        /// <summary>
        /// With a selection, only bodies and faces owned directly by the displayed part are
        /// exported. The assembly walk is skipped, so no component geometry appears in the output.
        /// </summary>
        public static void ExportSelected(
            string objPath,
            TaggedObject[] selectedObjects,
            double chordalToleranceMm = 0.05)
        {
            // Each overload rejects an empty selection before delegating, so the caller gets the
            // error under the selectedObjects parameter name.
            if (selectedObjects == null || selectedObjects.Length == 0)
                throw new ArgumentException(
                    "Select at least one solid body or face.", "selectedObjects");
            ExportCore(objPath, selectedObjects, null, chordalToleranceMm,
                DefaultAngularToleranceDegrees, ObjCoordinateSystem.Absolute, false);
        }

        public static void ExportSelected(
            string objPath,
            TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm)
        {
            if (selectedObjects == null || selectedObjects.Length == 0)
                throw new ArgumentException(
                    "Select at least one solid body or face.", "selectedObjects");
            ExportSelected(objPath, selectedObjects, outputUnit, chordalToleranceMm,
                ObjCoordinateSystem.Absolute);
        }

        public static void ExportSelected(
            string objPath,
            TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem)
        {
            if (selectedObjects == null || selectedObjects.Length == 0)
                throw new ArgumentException(
                    "Select at least one solid body or face.", "selectedObjects");
            ExportSelected(objPath, selectedObjects, outputUnit, chordalToleranceMm,
                coordinateSystem, false);
        }

        public static void ExportSelected(
            string objPath,
            TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly)
        {
            if (selectedObjects == null || selectedObjects.Length == 0)
                throw new ArgumentException(
                    "Select at least one solid body or face.", "selectedObjects");
            ExportSelected(objPath, selectedObjects, outputUnit, chordalToleranceMm,
                coordinateSystem, flattenAssembly, DefaultAngularToleranceDegrees);
        }

        public static void ExportSelected(
            string objPath,
            TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit,
            double chordalToleranceMm,
            ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly,
            double angularToleranceDegrees)
        {
            if (selectedObjects == null || selectedObjects.Length == 0)
                throw new ArgumentException(
                    "Select at least one solid body or face.", "selectedObjects");
            // The null unit from the shorter overloads becomes the displayed part's unit inside
            // ExportCore.
            ExportCore(objPath, selectedObjects, outputUnit, chordalToleranceMm, angularToleranceDegrees,
                coordinateSystem, flattenAssembly);
        }

        /// <summary>
        /// Checks arguments and the session state, gathers the bodies to export, and writes the OBJ
        /// and MTL to temporary files. The temporaries are moved into place only after every body
        /// meshes. On failure, the face report is still written where possible, and its path is
        /// added to the exception message.
        /// </summary>
        private static void ExportCore(
            string objPath,
            TaggedObject[] selectedObjects,
            ObjLengthUnit? outputUnit,
            double chordalToleranceMm,
            double angularToleranceDegrees,
            ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly)
        {
            if (string.IsNullOrWhiteSpace(objPath))
                throw new ArgumentException("OBJ output path is required.", "objPath");
            // Zero, negative, NaN and infinite tolerances are rejected before any NX call.
            if (double.IsNaN(chordalToleranceMm) || double.IsInfinity(chordalToleranceMm)
                || chordalToleranceMm <= 0.0)
                throw new ArgumentOutOfRangeException("chordalToleranceMm");
            if (double.IsNaN(angularToleranceDegrees) || double.IsInfinity(angularToleranceDegrees)
                || angularToleranceDegrees <= 0.0 || angularToleranceDegrees >= 180.0)
                throw new ArgumentOutOfRangeException("angularToleranceDegrees");
            // Guards against enum values cast from other integers. Only the two handled systems
            // reach the writing code.
            if (coordinateSystem != ObjCoordinateSystem.Absolute
                && coordinateSystem != ObjCoordinateSystem.Work)
                throw new ArgumentOutOfRangeException("coordinateSystem");

            Part part = Session.GetSession().Parts.Display;
            if (part == null)
                throw new InvalidOperationException("No PRT is currently displayed in NX.");

            // Maps each body tag to its face filter. A null value means the whole body. A set
            // means only those faces. Whole-body selection wins in either order: a body seen first
            // stores null, and the faces != null check keeps it null. Faces seen first are then
            // overwritten by null at the body assignment.
            Dictionary<Tag, HashSet<Tag>> selectedBodies = null;
            if (selectedObjects != null)
            {
                selectedBodies = new Dictionary<Tag, HashSet<Tag>>();
                foreach (TaggedObject selected in selectedObjects)
                {
                    Body body = selected as Body;
                    Face face = selected as Face;
                    if (face != null)
                        body = face.GetBody();
                    // Occurrences in components are refused. Only geometry owned by the displayed
                    // part passes, so selected bodies always get the identity transform.
                    if (body == null || !body.IsSolidBody || body.IsOccurrence
                        || body.OwningPart != part || (face != null && face.IsOccurrence))
                        throw new ArgumentException(
                            "Selected objects must be solid bodies or faces in the displayed PRT.",
                            "selectedObjects");
                    if (face == null)
                    {
                        selectedBodies[body.Tag] = null;
                    }
                    else
                    {
                        HashSet<Tag> faces;
                        if (!selectedBodies.TryGetValue(body.Tag, out faces))
                            selectedBodies.Add(body.Tag, new HashSet<Tag> { face.Tag });
                        else if (faces != null)
                            faces.Add(face.Tag);
                    }
                }
            }

            // A relative path is resolved against the process current directory. The extension
            // check ignores case, so ".OBJ" is accepted.
            string objFullPath = Path.GetFullPath(objPath);
            if (!string.Equals(Path.GetExtension(objFullPath), ".obj",
                StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The output file must have an .obj extension.", "objPath");

            // The MTL takes the OBJ's name, so valve.obj gives valve.mtl. Neither file may already
            // exist; nothing is overwritten.
            string mtlFullPath = Path.ChangeExtension(objFullPath, ".mtl");
            if (File.Exists(objFullPath) || File.Exists(mtlFullPath))
                throw new IOException("The OBJ or MTL destination already exists: " + objFullPath);

            string directory = Path.GetDirectoryName(objFullPath);
            // The destination directory is not created. It must already exist.
            if (!Directory.Exists(directory))
                throw new DirectoryNotFoundException(directory);

            // coordinateScale converts the displayed part's units to the output unit. For an inch
            // part written in millimeters it is 25.4 / 1 = 25.4. For a millimeter part written in
            // inches it is 1 / 25.4.
            ObjLengthUnit partUnit = PartLengthUnit(part);
            ObjLengthUnit actualOutputUnit = outputUnit ?? partUnit;
            double partUnitMm = MillimetersPerUnit(partUnit);
            double outputUnitMm = MillimetersPerUnit(actualOutputUnit);
            double coordinateScale = partUnitMm / outputUnitMm;
            // The zero origin and orientation are read only when the Work system is chosen.
            // Absolute export never uses them.
            Point3d wcsOrigin = new Point3d();
            Matrix3x3 wcsOrientation = new Matrix3x3();
            if (coordinateSystem == ObjCoordinateSystem.Work)
            {
                wcsOrigin = part.WCS.Origin;
                wcsOrientation = part.WCS.CoordinateSystem.Orientation.Element;
            }

            // componentSequence numbers the component groups depth-first across the whole
            // assembly, starting at 1.
            var instances = new List<BodyInstance>();
            int componentSequence = 0;
            // The displayed part's own solid bodies come first, in the group "root_part" with the
            // identity transform. With a selection, TryGetValue both filters the bodies and
            // returns that body's face set, or null for the whole body.
            foreach (Body body in part.Bodies)
            {
                HashSet<Tag> selectedFaces = null;
                if (selectedBodies != null && !selectedBodies.TryGetValue(body.Tag, out selectedFaces))
                    continue;
                if (body.IsSolidBody)
                    instances.Add(new BodyInstance(body, selectedFaces,
                        ObjTransform.Identity, "root_part", partUnitMm));
            }
            // Components are walked only for whole-part export, and only when the part has an
            // assembly with a root component.
            if (selectedBodies == null && part.ComponentAssembly != null
                && part.ComponentAssembly.RootComponent != null)
            {
                foreach (Component child in part.ComponentAssembly.RootComponent.GetChildren())
                    CollectComponentBodies(child, ObjTransform.Identity, partUnitMm,
                        instances, ref componentSequence);
            }
            if (instances.Count == 0)
                throw new InvalidOperationException("The displayed PRT has no exportable bodies.");

            // The temporaries live in the destination directory under a dot-prefixed name with a
            // GUID. This keeps concurrent exports from colliding, and the final File.Move stays in
            // the same directory.
            string tempBase = Path.Combine(
                directory,
                "." + Path.GetFileNameWithoutExtension(objFullPath) + "."
                    + Guid.NewGuid().ToString("N"));
            string temporaryObj = tempBase + ".obj.tmp";
            string temporaryMtl = tempBase + ".mtl.tmp";
            // The face report is written straight to its final name. Its existence is not checked
            // first, and an earlier report is replaced.
            string faceReportPath = Path.ChangeExtension(objFullPath, ".faces.csv");
            var faceReport = new List<FaceCoverage>();
            // Records that the MTL has been moved into place. If moving the OBJ then fails, the
            // catch block deletes the published MTL.
            bool mtlPublished = false;

            try
            {
                UFSession uf = UFSession.GetUFSession();
                // Maps each NX color index to the RGB read on its first use. The MTL is written
                // from this table after every body has been meshed.
                var materials = new Dictionary<int, double[]>();
                // Counts vertices across every body because OBJ face indices are global and
                // 1-based. A long keeps large meshes from overflowing.
                long vertexCount = 0;

                using (var obj = new StreamWriter(temporaryObj, false, new UTF8Encoding(false)))
                {
                    obj.WriteLine("# units: " + UnitSymbol(actualOutputUnit));
                    obj.WriteLine(coordinateSystem == ObjCoordinateSystem.Work
                        ? "# coordinates: NX part work coordinate system"
                        : "# coordinates: NX part absolute; Z up");
                    obj.WriteLine("mtllib " + Path.GetFileName(mtlFullPath));
                    // A flattened export writes a single group line once. Otherwise a "g" line is
                    // written whenever the group name changes. Instances of the same group are
                    // added next to each other, so each group appears once.
                    if (flattenAssembly)
                        obj.WriteLine("g assembly_flattened");

                    string currentGroup = null;
                    foreach (BodyInstance instance in instances)
                    {
                        if (!flattenAssembly && currentGroup != instance.GroupName)
                        {
                            obj.WriteLine("g " + instance.GroupName);
                            currentGroup = instance.GroupName;
                        }
                        // Remembers the count before this body so that a body which wrote no
                        // vertices can be reported by its tag.
                        long bodyVertexStart = vertexCount;
                        WriteBody(
                            uf,
                            instance.Body,
                            instance.SelectedFaceTags,
                            chordalToleranceMm / instance.PartUnitMm,
                            angularToleranceDegrees,
                            coordinateScale,
                            instance.Transform,
                            coordinateSystem,
                            wcsOrigin,
                            wcsOrientation,
                            obj,
                            materials,
                            faceReport,
                            instance.GroupName,
                            ref vertexCount);
                        if (vertexCount == bodyVertexStart)
                            throw new InvalidOperationException(
                                "NX returned no triangles for body " + instance.Body.Tag);
                    }
                    if (vertexCount == 0)
                        throw new InvalidOperationException("The displayed PRT has no exportable bodies.");
                }

                // The MTL is written after the OBJ because materials are only known once faceting
                // has seen every face color.
                using (var mtl = new StreamWriter(temporaryMtl, false, new UTF8Encoding(false)))
                {
                    foreach (KeyValuePair<int, double[]> material in materials)
                    {
                        // The name color_N matches the usemtl lines in the OBJ. Only the diffuse
                        // color carries the NX color. Ambient and specular are black, and the
                        // material is opaque.
                        mtl.WriteLine("newmtl color_" + material.Key.ToString(CultureInfo.InvariantCulture));
                        mtl.WriteLine("Ka 0 0 0");
                        mtl.WriteLine("Kd " + Number(material.Value[0])
                            + " " + Number(material.Value[1]) + " " + Number(material.Value[2]));
                        mtl.WriteLine("Ks 0 0 0");
                        mtl.WriteLine("Ns 1");
                        mtl.WriteLine("d 1");
                        mtl.WriteLine("illum 1");
                    }
                }

                // Order is report, then MTL, then OBJ. Publishing the OBJ last means a finished
                // OBJ never points at a missing MTL.
                WriteFaceReport(faceReportPath, faceReport);
                File.Move(temporaryMtl, mtlFullPath);
                mtlPublished = true;
                File.Move(temporaryObj, objFullPath);
            }
            catch (Exception publishFailure)
            {
                // The report is retried only if faces were recorded. A failure while writing it is
                // swallowed so that the mesh error is what the caller sees.
                bool reportPublished = false;
                if (faceReport.Count > 0)
                {
                    try
                    {
                        WriteFaceReport(faceReportPath, faceReport);
                        reportPublished = true;
                    }
                    catch
                    {
                        // Preserve the original mesh failure below.
                    }
                }

                if (mtlPublished)
                    File.Delete(mtlFullPath);
                // The original exception is wrapped so the message carries the report path. It
                // stays attached as the inner exception.
                if (reportPublished)
                    throw new InvalidOperationException(
                        publishFailure.Message + "\nFace diagnostics: " + faceReportPath,
                        publishFailure);
                // A bare throw keeps the original stack trace when no report could be written.
                throw;
            }
            finally
            {
                // Runs on success as well as failure. After successful moves the temporaries no
                // longer exist, so nothing is deleted then.
                if (File.Exists(temporaryObj))
                    File.Delete(temporaryObj);
                if (File.Exists(temporaryMtl))
                    File.Delete(temporaryMtl);
            }
        }

        /// <summary>
        /// One body to mesh. It carries a face filter (null means every face), the transform into
        /// the displayed part's coordinates, the OBJ group name, and the millimeters per unit of
        /// the body's owning part.
        /// </summary>
        private sealed class BodyInstance
        {
            internal readonly Body Body;
            internal readonly HashSet<Tag> SelectedFaceTags;
            internal readonly ObjTransform Transform;
            internal readonly string GroupName;
            internal readonly double PartUnitMm;

            internal BodyInstance(
                Body body,
                HashSet<Tag> selectedFaceTags,
                ObjTransform transform,
                string groupName,
                double partUnitMm)
            {
                Body = body;
                SelectedFaceTags = selectedFaceTags;
                Transform = transform;
                GroupName = groupName;
                PartUnitMm = partUnitMm;
            }
        }

        /// <summary>
        /// Per-face counters for the CSV report. InitialTriangleCount counts only the whole-body
        /// pass. TriangleCount also counts retries. RetryAttempts holds the last attempt number
        /// tried.
        /// </summary>
        private sealed class FaceCoverage
        {
            internal readonly Body Body;
            internal readonly Face Face;
            internal readonly string GroupName;
            internal readonly int Color;
            internal int InitialTriangleCount;
            internal int TriangleCount;
            internal int RetryAttempts;
            internal string LastRetryError;

            internal FaceCoverage(Body body, Face face, string groupName, int color)
            {
                Body = body;
                Face = face;
                GroupName = groupName;
                Color = color;
            }
        }

        /// <summary>
        /// Meshes one body. The first pass facets the whole body. Faces that end with zero
        /// triangles, including faces whose only triangles were degenerate, are then faceted alone.
        /// The export fails only after every face has had its retries, so the report shows the full
        /// picture.
        /// </summary>
        private static void WriteBody(
            UFSession uf,
            Body body,
            HashSet<Tag> selectedFaceTags,
            double tolerance,
            double angularToleranceDegrees,
            double coordinateScale,
            ObjTransform transform,
            ObjCoordinateSystem coordinateSystem,
            Point3d wcsOrigin,
            Matrix3x3 wcsOrientation,
            TextWriter obj,
            Dictionary<int, double[]> materials,
            List<FaceCoverage> faceReport,
            string groupName,
            ref long vertexCount)
        {
            var coverage = new Dictionary<Tag, FaceCoverage>();
            foreach (Face face in body.GetFaces())
            {
                if (selectedFaceTags != null && !selectedFaceTags.Contains(face.Tag))
                    continue;

                // A positive face color overrides the body color. A body without a positive color
                // cannot supply a fallback, and the export stops.
                int color = face.Color > 0 ? face.Color : body.Color;
                if (color <= 0)
                    throw new InvalidOperationException(
                        "No valid NX display color for face " + face.Tag);
                var record = new FaceCoverage(body, face, groupName, color);
                // Every recorded face goes into the shared report before meshing starts. A face
                // that fails later still gets its report row.
                coverage.Add(face.Tag, record);
                faceReport.Add(record);
            }
            if (coverage.Count == 0)
                throw new InvalidOperationException("No exportable faces for body " + body.Tag);
            double baseAngularToleranceRadians = angularToleranceDegrees * Math.PI / 180.0;

            // A failure in the whole-body pass does not abort the export. Triangles written before
            // the failure stay in the OBJ and in the counts. Only faces still at zero receive the
            // error and move on to retries.
            try
            {
                WriteFacetedGeometry(
                    uf,
                    body,
                    null,
                    coverage,
                    tolerance,
                    baseAngularToleranceRadians,
                    coordinateScale,
                    transform,
                    coordinateSystem,
                    wcsOrigin,
                    wcsOrientation,
                    obj,
                    materials,
                    ref vertexCount);
            }
            catch (NXException ex)
            {
                foreach (FaceCoverage record in coverage.Values)
                    if (record.TriangleCount == 0)
                        record.LastRetryError = ex.Message;
            }
            catch (FacetGenerationException ex)
            {
                foreach (FaceCoverage record in coverage.Values)
                    if (record.TriangleCount == 0)
                        record.LastRetryError = ex.Message;
            }

            int missingAfterRetries = 0;
            var missingExamples = new List<string>();
            foreach (FaceCoverage record in coverage.Values)
            {
                if (record.TriangleCount > 0)
                    continue;

                // Up to three attempts per face, halving both tolerances each time. A chordal
                // tolerance of 0.002 becomes 0.001, then 0.0005, then 0.00025. The default 12
                // degrees becomes 6, then 3, then 1.5 degrees. The loop stops as soon as the face
                // gets a triangle.
                for (int attempt = 1; attempt <= 3 && record.TriangleCount == 0; attempt++)
                {
                    record.RetryAttempts = attempt;
                    double scale = Math.Pow(0.5, attempt);
                    try
                    {
                        WriteFacetedGeometry(
                            uf,
                            body,
                            record.Face,
                            coverage,
                            tolerance * scale,
                            baseAngularToleranceRadians * scale,
                            coordinateScale,
                            transform,
                            coordinateSystem,
                            wcsOrigin,
                            wcsOrientation,
                            obj,
                            materials,
                            ref vertexCount);
                    }
                    catch (NXException ex)
                    {
                        record.LastRetryError = ex.Message;
                    }
                    catch (FacetGenerationException ex)
                    {
                        record.LastRetryError = ex.Message;
                    }
                }

                if (record.TriangleCount == 0)
                {
                    missingAfterRetries++;
                    // The message lists at most ten failing faces, but missingAfterRetries counts
                    // all of them.
                    if (missingExamples.Count < 10)
                        missingExamples.Add(string.Format(
                            CultureInfo.InvariantCulture,
                            "face {0} (body {1}, color {2}, component {3}): {4}",
                            record.Face.Tag,
                            body.Tag,
                            record.Color,
                            groupName,
                            record.LastRetryError ?? "no valid facets"));
                }
            }

            if (missingAfterRetries > 0)
                throw new InvalidOperationException(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} face(s) produced no triangles after 3 retries. First failures: {1}",
                    missingAfterRetries,
                    string.Join("; ", missingExamples.ToArray())));
        }

        /// <summary>
        /// Facets either the whole body or only onlyFace, and writes one usemtl line, three
        /// vertices, three normals and one face line per valid triangle. It advances vertexCount
        /// and the face's counters. The facet model is always deleted in the finally block.
        /// </summary>
        private static void WriteFacetedGeometry(
            UFSession uf,
            Body body,
            Face onlyFace,
            Dictionary<Tag, FaceCoverage> coverage,
            double tolerance,
            double angularToleranceRadians,
            double coordinateScale,
            ObjTransform transform,
            ObjCoordinateSystem coordinateSystem,
            Point3d wcsOrigin,
            Matrix3x3 wcsOrientation,
            TextWriter obj,
            Dictionary<int, double[]> materials,
            ref long vertexCount)
        {
            UFFacet.Parameters parameters;
            // Starts from the NX default parameters and forces three-edge facets, stored face
            // tags, and both surface and curve tolerances.
            uf.Facet.AskDefaultParameters(out parameters);
            parameters.max_facet_edges = 3;
            parameters.number_storage_type = 1;
            parameters.store_face_tags = true;
            parameters.specify_surface_tolerance = true;
            parameters.surface_dist_tolerance = tolerance;
            parameters.surface_angular_tolerance = angularToleranceRadians;
            parameters.specify_curve_tolerance = true;
            parameters.curve_dist_tolerance = tolerance;
            parameters.curve_angular_tolerance = angularToleranceRadians;

            Tag facetModel = Tag.Null;
            try
            {
                // With onlyFace set, only that face is faceted. This is how the retry pass meshes
                // one face on its own.
                uf.Facet.FacetSolid(
                    onlyFace == null ? body.Tag : onlyFace.Tag,
                    ref parameters,
                    out facetModel);
                // This exception type is caught by WriteBody, so a missing facet model leads to a
                // retry instead of aborting the export.
                if (facetModel == Tag.Null)
                    throw new FacetGenerationException(
                        onlyFace == null
                            ? "NX did not create a facet model for body " + body.Tag
                            : "NX did not create a facet model for face " + onlyFace.Tag);

                // The cycle starts at -1 and NX returns -1 again when no facets are left.
                int cycle = -1;
                while (true)
                {
                    uf.Facet.CycleFacets(facetModel, ref cycle);
                    if (cycle == -1)
                        break;
                    int vertices;
                    uf.Facet.AskNumVertsInFacet(facetModel, cycle, out vertices);
                    // A plain InvalidOperationException is not caught by WriteBody. A non-triangle
                    // therefore aborts the whole export rather than triggering a retry.
                    if (vertices != 3)
                        throw new InvalidOperationException(
                            "NX returned a non-triangular facet for body " + body.Tag);

                    double[,] p = new double[3, 3];
                    uf.Facet.AskVerticesOfFacet(facetModel, cycle, out vertices, p);
                    if (vertices != 3)
                        throw new InvalidOperationException(
                            "NX returned an incomplete triangle for body " + body.Tag);

                    // The cross product's length is twice the triangle's area. Zero-area or
                    // non-finite triangles are skipped and not counted, so a face made only of
                    // them stays at zero and is retried.
                    double[] cross = Cross(p);
                    double crossLength = Length(cross);
                    if (!Finite(crossLength) || crossLength == 0.0)
                        continue;

                    Tag sourceFace;
                    if (onlyFace == null)
                        uf.Facet.AskSolidFaceOfFacet(facetModel, cycle, out sourceFace);
                    else
                        sourceFace = onlyFace.Tag;

                    FaceCoverage record;
                    // Facets of faces outside the filter are skipped silently. A Null face tag
                    // means NX lost the facet-to-face link, and that stops the export.
                    if (!coverage.TryGetValue(sourceFace, out record))
                    {
                        if (sourceFace == Tag.Null)
                            throw new InvalidOperationException(
                                "NX did not preserve the source face for body " + body.Tag);
                        continue;
                    }

                    int color = record.Color;
                    // The RGB is fetched from NX the first time a color is used. Components
                    // outside 0 to 1 or non-finite abort the export.
                    if (!materials.ContainsKey(color))
                    {
                        string colorModel;
                        double[] rgb = new double[3];
                        uf.Disp.AskColor(color, 0, out colorModel, rgb);
                        for (int component = 0; component < 3; component++)
                            if (!Finite(rgb[component]) || rgb[component] < 0.0 || rgb[component] > 1.0)
                                throw new InvalidOperationException("NX returned an invalid RGB color.");
                        materials.Add(color, rgb);
                    }

                    double[,] normals = new double[3, 3];
                    try
                    {
                        // Any failure here, or a count other than three, falls back to the flat
                        // normal from the cross product. That cross product is already known to be
                        // non-zero and finite.
                        uf.Facet.AskNormalsOfFacet(facetModel, cycle, out vertices, normals);
                        if (vertices != 3)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        for (int v = 0; v < 3; v++)
                        {
                            normals[v, 0] = cross[0] / crossLength;
                            normals[v, 1] = cross[1] / crossLength;
                            normals[v, 2] = cross[2] / crossLength;
                        }
                    }

                    obj.WriteLine("usemtl color_" + color.ToString(CultureInfo.InvariantCulture));
                    for (int v = 0; v < 3; v++)
                    {
                        // Each point is first mapped into the displayed part's frame by the
                        // component transform. For the Work system it is then shifted by the WCS
                        // origin and rotated onto the WCS axes. Finally it is scaled to the output
                        // unit.
                        double x = p[v, 0];
                        double y = p[v, 1];
                        double z = p[v, 2];
                        transform.ApplyPoint(ref x, ref y, ref z);
                        if (coordinateSystem == ObjCoordinateSystem.Work)
                        {
                            x -= wcsOrigin.X;
                            y -= wcsOrigin.Y;
                            z -= wcsOrigin.Z;
                            TransformToWork(ref x, ref y, ref z, wcsOrientation);
                        }
                        obj.WriteLine("v " + Number(x * coordinateScale)
                            + " " + Number(y * coordinateScale) + " " + Number(z * coordinateScale));
                        // Normals are normalized both before and after the transform because the
                        // component rotation also carries the unit ratio and would otherwise scale
                        // them.
                        double normalLength = Math.Sqrt(
                            normals[v, 0] * normals[v, 0] + normals[v, 1] * normals[v, 1]
                            + normals[v, 2] * normals[v, 2]);
                        if (!Finite(normalLength) || normalLength < 1e-12)
                            throw new InvalidOperationException("NX returned an invalid facet normal.");
                        x = normals[v, 0] / normalLength;
                        y = normals[v, 1] / normalLength;
                        z = normals[v, 2] / normalLength;
                        transform.ApplyDirection(ref x, ref y, ref z);
                        if (coordinateSystem == ObjCoordinateSystem.Work)
                            TransformToWork(ref x, ref y, ref z, wcsOrientation);
                        normalLength = Math.Sqrt(x * x + y * y + z * z);
                        if (!Finite(normalLength) || normalLength < 1e-12)
                            throw new InvalidOperationException("NX returned an invalid transformed normal.");
                        x /= normalLength;
                        y /= normalLength;
                        z /= normalLength;
                        obj.WriteLine("vn " + Number(x) + " " + Number(y) + " " + Number(z));
                    }
                    // Each vertex has its own normal and vertices are never shared, so vertex and
                    // normal indices are equal. The first triangle is "f 1//1 2//2 3//3".
                    obj.WriteLine(string.Format(
                        CultureInfo.InvariantCulture,
                        "f {0}//{0} {1}//{1} {2}//{2}",
                        vertexCount + 1,
                        vertexCount + 2,
                        vertexCount + 3));
                    vertexCount += 3;
                    record.TriangleCount++;
                    // Only the whole-body pass counts as initial triangles, so the report can tell
                    // recovered faces apart.
                    if (onlyFace == null)
                        record.InitialTriangleCount++;
                }
            }
            finally
            {
                if (facetModel != Tag.Null)
                    uf.Obj.DeleteObject(facetModel);
            }
        }

        /// <summary>
        /// Writes UTF-8 with a byte order mark and replaces any earlier file. The status is MISSING
        /// when a face has no triangles, RECOVERED when all its triangles came from retries, and OK
        /// otherwise. The retry_triangles column is total minus initial.
        /// </summary>
        private static void WriteFaceReport(string path, List<FaceCoverage> faces)
        {
            using (var report = new StreamWriter(
                path, false, new UTF8Encoding(true)))
            {
                report.WriteLine("part,component,body_tag,face_tag,color,initial_triangles,retry_triangles,total_triangles,retry_attempts,status,last_retry_error");
                foreach (FaceCoverage record in faces)
                {
                    string status = record.TriangleCount == 0 ? "MISSING"
                        : (record.InitialTriangleCount == 0 ? "RECOVERED" : "OK");
                    report.WriteLine(string.Join(",", new string[]
                    {
                        Csv(record.Body.OwningPart.FullPath),
                        Csv(record.GroupName),
                        Csv(record.Body.Tag.ToString()),
                        Csv(record.Face.Tag.ToString()),
                        record.Color.ToString(CultureInfo.InvariantCulture),
                        record.InitialTriangleCount.ToString(CultureInfo.InvariantCulture),
                        (record.TriangleCount - record.InitialTriangleCount).ToString(
                            CultureInfo.InvariantCulture),
                        record.TriangleCount.ToString(CultureInfo.InvariantCulture),
                        record.RetryAttempts.ToString(CultureInfo.InvariantCulture),
                        Csv(status),
                        Csv(record.LastRetryError)
                    }));
                }
            }
        }

        /// <summary>
        /// Every field is quoted and embedded quotes are doubled, so a"b becomes "a""b". Null
        /// becomes an empty quoted field.
        /// </summary>
        private static string Csv(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Marks facet models NX did not create, so WriteBody can retry them while other invalid
        /// results abort.
        /// </summary>
        private sealed class FacetGenerationException : Exception
        {
            internal FacetGenerationException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// An affine map from a component's part coordinates into the displayed part's coordinates.
        /// It is a 3x3 matrix, which may include unit scaling, plus a translation. The code never
        /// modifies the arrays after construction, so Identity can be shared.
        /// </summary>
        private sealed class ObjTransform
        {
            internal static readonly ObjTransform Identity = new ObjTransform(
                new[,] { { 1.0, 0.0, 0.0 }, { 0.0, 1.0, 0.0 }, { 0.0, 0.0, 1.0 } },
                new[] { 0.0, 0.0, 0.0 });

            private readonly double[,] rotation;
            private readonly double[] translation;

            private ObjTransform(double[,] rotation, double[] translation)
            {
                this.rotation = rotation;
                this.translation = translation;
            }

            /// <summary>
            /// Composes this parent transform with a child placement. The matrix is built so that
            /// the orientation's X, Y and Z rows become its columns, and every entry is scaled by
            /// the unit ratio. The result is parent times child. The child's position is passed
            /// through the parent transform to give the new translation.
            /// </summary>
            internal ObjTransform Append(
                Point3d position,
                Matrix3x3 orientation,
                double unitRatio)
            {
                double[,] childRotation = new[,]
                {
                    { orientation.Xx * unitRatio, orientation.Yx * unitRatio, orientation.Zx * unitRatio },
                    { orientation.Xy * unitRatio, orientation.Yy * unitRatio, orientation.Zy * unitRatio },
                    { orientation.Xz * unitRatio, orientation.Yz * unitRatio, orientation.Zz * unitRatio }
                };
                var rotated = new double[3, 3];
                for (int row = 0; row < 3; row++)
                {
                    for (int column = 0; column < 3; column++)
                    {
                        for (int index = 0; index < 3; index++)
                            rotated[row, column] += rotation[row, index]
                                * childRotation[index, column];
                    }
                }
                double x = position.X;
                double y = position.Y;
                double z = position.Z;
                ApplyPoint(ref x, ref y, ref z);
                return new ObjTransform(rotated, new[] { x, y, z });
            }

            /// <summary>
            /// Rotation and scaling first, then translation. Directions must use ApplyDirection
            /// instead, so they are not shifted.
            /// </summary>
            internal void ApplyPoint(ref double x, ref double y, ref double z)
            {
                ApplyDirection(ref x, ref y, ref z);
                x += translation[0];
                y += translation[1];
                z += translation[2];
            }

            internal void ApplyDirection(ref double x, ref double y, ref double z)
            {
                // The source values are copied first because x and y are overwritten before the
                // later rows use them.
                double sourceX = x, sourceY = y, sourceZ = z;
                x = rotation[0, 0] * sourceX + rotation[0, 1] * sourceY
                    + rotation[0, 2] * sourceZ;
                y = rotation[1, 0] * sourceX + rotation[1, 1] * sourceY
                    + rotation[1, 2] * sourceZ;
                z = rotation[2, 0] * sourceX + rotation[2, 1] * sourceY
                    + rotation[2, 2] * sourceZ;
            }
        }

        /// <summary>
        /// Walks the component tree depth-first. Suppressed components and their whole subtree are
        /// skipped, and an unloaded prototype stops the export. Every visited component consumes a
        /// group number even if it has no bodies. A prototype body is added only when the component
        /// has a Body occurrence of it, and it keeps the component's transform.
        /// </summary>
        private static void CollectComponentBodies(
            Component component,
            ObjTransform parentTransform,
            double parentUnitMm,
            List<BodyInstance> instances,
            ref int componentSequence)
        {
            if (component.IsSuppressed)
                return;

            Part prototype = component.Prototype as Part;
            if (prototype == null)
                throw new InvalidOperationException(
                    "Assembly component is not loaded: " + component.DisplayName);
            ObjLengthUnit partUnit = PartLengthUnit(prototype);
            double partUnitMm = MillimetersPerUnit(partUnit);

            Point3d position;
            Matrix3x3 orientation;
            component.GetPosition(out position, out orientation);
            // The ratio converts the child's unit into the parent's. An inch prototype under a
            // millimeter parent gives 25.4 / 1 = 25.4.
            ObjTransform localTransform = parentTransform.Append(
                position, orientation, partUnitMm / parentUnitMm);
            string groupName = "component_"
                + (++componentSequence).ToString("D4", CultureInfo.InvariantCulture);

            foreach (Body body in prototype.Bodies)
            {
                if (!body.IsSolidBody)
                    continue;
                if (component.FindOccurrence(body) is Body)
                {
                    instances.Add(new BodyInstance(
                        body, null, localTransform, groupName, partUnitMm));
                }
            }

            foreach (Component child in component.GetChildren())
                CollectComponentBodies(
                    child, localTransform, partUnitMm, instances, ref componentSequence);
        }

        /// <summary>
        /// Only inch and millimeter parts are accepted. Any other unit throws, for the displayed
        /// part and for each component.
        /// </summary>
        private static ObjLengthUnit PartLengthUnit(Part part)
        {
            if (part.PartUnits == BasePart.Units.Inches)
                return ObjLengthUnit.Inches;
            if (part.PartUnits == BasePart.Units.Millimeters)
                return ObjLengthUnit.Millimeters;
            throw new NotSupportedException(
                "Part units are not supported by this OBJ exporter: " + part.FullPath);
        }

        /// <summary>
        /// Rewrites a vector in WCS axes by taking its dot product with each WCS axis row. Points
        /// must already have the WCS origin subtracted. Normals go through unchanged in length.
        /// </summary>
        private static void TransformToWork(
            ref double x,
            ref double y,
            ref double z,
            Matrix3x3 orientation)
        {
            double workX = x * orientation.Xx + y * orientation.Xy + z * orientation.Xz;
            double workY = x * orientation.Yx + y * orientation.Yy + z * orientation.Yz;
            double workZ = x * orientation.Zx + y * orientation.Zy + z * orientation.Zz;
            x = workX;
            y = workY;
            z = workZ;
        }

        /// <summary>
        /// Returns (p1 − p0) × (p2 − p0). Its direction follows the facet's winding, and its length
        /// is twice the triangle's area.
        /// </summary>
        private static double[] Cross(double[,] p)
        {
            double ax = p[1, 0] - p[0, 0];
            double ay = p[1, 1] - p[0, 1];
            double az = p[1, 2] - p[0, 2];
            double bx = p[2, 0] - p[0, 0];
            double by = p[2, 1] - p[0, 1];
            double bz = p[2, 2] - p[0, 2];
            return new[]
            {
                ay * bz - az * by,
                az * bx - ax * bz,
                ax * by - ay * bx
            };
        }

        private static double Length(double[] vector)
        {
            return Math.Sqrt(
                vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2]);
        }

        /// <summary>
        /// Millimeters per unit. It scales both tolerances and coordinates, and a Feet part written
        /// in meters gives a factor of 304.8 / 1000.
        /// </summary>
        public static double MillimetersPerUnit(ObjLengthUnit unit)
        {
            switch (unit)
            {
                case ObjLengthUnit.Millimeters: return 1.0;
                case ObjLengthUnit.Inches: return 25.4;
                case ObjLengthUnit.Meters: return 1000.0;
                case ObjLengthUnit.Centimeters: return 10.0;
                case ObjLengthUnit.Feet: return 304.8;
                case ObjLengthUnit.Micrometers: return 0.001;
                default: throw new ArgumentOutOfRangeException("unit");
            }
        }

        /// <summary>
        /// Gives the unit label written in the OBJ header comment.
        /// </summary>
        private static string UnitSymbol(ObjLengthUnit unit)
        {
            switch (unit)
            {
                case ObjLengthUnit.Millimeters: return "mm";
                case ObjLengthUnit.Inches: return "in";
                case ObjLengthUnit.Meters: return "m";
                case ObjLengthUnit.Centimeters: return "cm";
                case ObjLengthUnit.Feet: return "ft";
                case ObjLengthUnit.Micrometers: return "um";
                default: throw new ArgumentOutOfRangeException("unit");
            }
        }

        private static bool Finite(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// G17 with the invariant culture writes round-trippable numbers with a period as the
        /// decimal separator. A non-finite value aborts the export rather than writing NaN into the
        /// mesh.
        /// </summary>
        private static string Number(double value)
        {
            if (!Finite(value))
                throw new InvalidOperationException("NX returned a non-finite mesh value.");
            return value.ToString("G17", CultureInfo.InvariantCulture);
        }
    }
}
