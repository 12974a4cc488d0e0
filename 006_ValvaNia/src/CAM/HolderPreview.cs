using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using DormeTia;
using NXOpen;
using NXOpen.Features;
using System;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Locates the planar base face of a holder step's solid, and its circular edge, for preview.
    /// Every lookup returns null instead of throwing, so callers must check the result.
    /// </summary>
    class HolderPreview
    {
        /// <summary>
        /// Gets the solid body associated with the specified feature.
        /// 
        /// This method retrieves the NXOpen.Body object from the provided feature's entities.
        /// It iterates through all entities of the feature and returns the first one that is a Body.
        /// 
        /// The method takes a single step, feature, and returns the body of the feature, or null if not found.
        /// </summary>
        /// <param name="feature">A single step, feature</param>
        /// <returns>The body of the feature, or null if not found</returns>
        private Body GetFeatureBody(Feature feature)
        {
            // Any exception from the NX calls is swallowed and reported as null.
            try
            {
                NXObject[] entities = feature.GetEntities();
                // Only the first Body among the feature's entities is returned. Any further bodies
                // are not considered.
                foreach (NXObject entity in entities)
                {
                    if (entity is Body body)
                    {
                        return body;
                    }
                }
            }
            catch (Exception)
            {
                // Ignore error
            }

            return null;
        }

        /// <summary>
        /// Retrieves the cone or cylinder base face from the specified feature.
        ///
        /// This method gets the solid body associated with the feature, then iterates through its faces
        /// and returns the first planar face as the base face.
        ///
        /// The method takes a single step, feature, and returns the base face of the feature's solid body, or null if not found.
        /// </summary>
        /// <param name="feature">A single step, feature</param>
        /// <returns>The base face of the feature's solid body, or null if not found</returns>
        private NXOpen.Face GetConeOrCylinderBaseFace(Feature feature)
        {
            try
            {
                Body body = GetFeatureBody(feature);
                if (body != null)
                {
                    // Traverse all faces to find the base face
                    foreach (Face face in body.GetFaces())
                    {
                        // The first planar face in GetFaces order is taken. A cylinder or
                        // truncated cone has two planar ends, so which end is returned depends on
                        // NX face order, not on position.
                        if (face.SolidFaceType == Face.FaceType.Planar)
                        {
                            return face;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Ignore error
            }

            return null;
        }

        /// <summary>
        /// Retrieves the cone or cylinder base edge from a given feature.
        ///
        /// This function first gets the face representing a cone or cylinder base from the given feature.
        /// Then, it searches for the circular edge within that face and returns it.
        ///
        /// The method takes a single step, feature, and returns the cone or cylinder base edge of the feature, or null if not found.
        /// </summary>
        /// <param name="feature">A single step, feature</param>
        /// <returns>The cone or cylinder base edge of the feature, or null if not found</returns>
        private Edge GetConeOrCylinderBaseEdge(Feature feature)
        {
            try
            {
                // A null face, either from no body or no planar face, makes the edge null as well.
                Face face = GetConeOrCylinderBaseFace(feature);
                if (face != null)
                {
                    foreach (Edge edge in face.GetEdges())
                    {
                        // A planar face with no circular edge gives null.
                        if (edge.SolidEdgeType == Edge.EdgeType.Circular)
                        {
                            return edge;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Ignore error
            }

            return null;
        }
    }
}
