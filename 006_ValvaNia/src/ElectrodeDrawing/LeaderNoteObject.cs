/*
 * Adds separate X, Y and Z values to the leader note settings.
 */
namespace ValvaNia.ElectrodeDrawing
{
    public class LeaderNoteObject : LeaderNoteBase
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
