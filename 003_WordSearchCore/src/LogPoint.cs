/*
 * Serializable record of two coordinate pairs plus four matching Base coordinates, all marked as
 * data members. The parameterless constructor lets a serializer recreate instances, and
 * CurrentGame keeps a list of them.
 */
using System.Runtime.Serialization;

namespace WordSearch.Core
{
    [DataContract]
    public class LogPoint
    {
        [DataMember]
        public int X1 { get; set; }
        [DataMember]
        public int Y1 { get; set; }
        [DataMember]
        public int X2 { get; set; }
        [DataMember]
        public int Y2 { get; set; }
        /// <summary>
        /// Arguments come in the same X1, Y1, X2, Y2 order for both the plain and the Base sets.
        /// </summary>
        public LogPoint(int x1, int y1, int x2, int y2, int baseX1, int baseY1, int baseX2, int baseY2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            BaseX1 = baseX1;
            BaseY1 = baseY1;
            BaseX2 = baseX2;
            BaseY2 = baseY2;
        }
        [DataMember]
        public int BaseX2 { get; set; }
        [DataMember]
        public int BaseY1 { get; set; }
        [DataMember]
        public int BaseY2 { get; set; }
        [DataMember]
        public int BaseX1 { get; set; }
        public LogPoint() { }
    }
}
