/*
 * Names one pole and the component ids that a coordinate delete request targets.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    public class DelCoordinatePostDTO
    {
        public string PoleId { get; set; }
        public List<string> ComponentIds { get; set; }
    }
}
