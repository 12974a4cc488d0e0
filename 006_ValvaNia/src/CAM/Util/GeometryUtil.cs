using NXOpen;
using NXOpen.Features;
using System;

namespace ValvaNia.CAM.Util
{
    /// <summary>
    /// Geometry utility class to encapsulate NX Open geometric operations
    /// </summary>
    internal class GeometryUtil
    {
        /// <summary>
        /// Get body from feature
        /// </summary>
        /// <param name="feature">The feature to get body from</param>
        /// <returns>The body, or null if not found</returns>
        private NXOpen.Body GetBodyFromFeature(NXOpen.Features.Feature feature)
        {
            // NX exceptions are swallowed here, so callers see null both when no body exists and
            // when the query fails.
            try
            {
                // Get entities from the feature
                NXOpen.NXObject[] entities = feature.GetEntities();
                // Only the first Body among the feature's entities is returned; any further bodies
                // are ignored.
                foreach (NXObject entity in entities)
                {
                    // Look for a Body entity
                    NXOpen.Body body = entity as NXOpen.Body;
                    if (body != null)
                    {
                        return body;
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Get planar face from feature
        /// </summary>
        /// <param name="feature">The feature to get face from</param>
        /// <returns>The planar face, or null if not found</returns>
        private NXOpen.Face GetPlanarFaceFromFeature(NXOpen.Features.Feature feature)
        {
            // Failures in this lookup and in GetBodyFromFeature both come back as null.
            try
            {
                // Get the body first
                NXOpen.Body body = GetBodyFromFeature(feature);
                if (body != null)
                {
                    // Get faces from the body
                    NXOpen.Face[] faces = body.GetFaces();
                    // The first planar face in the order returned by GetFaces wins, so for a body
                    // with several planar faces the choice depends on that order.
                    foreach (NXOpen.Face face in faces)
                    {
                        // Look for planar face
                        if (face.SolidFaceType == NXOpen.Face.FaceType.Planar)
                        {
                            return face;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Get circular edge from feature
        /// </summary>
        /// <param name="feature">The feature to get edge from</param>
        /// <returns>The edge, or null if not found</returns>
        private NXOpen.Edge GetCircularEdgeFromFeature(NXOpen.Features.Feature feature)
        {
            // This chains body, then planar face, then edge, so null here can mean any of those
            // three steps found nothing.
            try
            {
                // Get the face first
                NXOpen.Face face = GetPlanarFaceFromFeature(feature);
                if (face != null)
                {
                    // Get edges from the face
                    NXOpen.Edge[] edges = face.GetEdges();
                    // Only edges of the chosen planar face are checked; circular edges elsewhere
                    // on the body are never considered.
                    foreach (NXOpen.Edge edge in edges)
                    {
                        // Look for circular edge
                        if (edge.SolidEdgeType == NXOpen.Edge.EdgeType.Circular)
                        {
                            return edge;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
