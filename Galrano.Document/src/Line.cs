/*
 * Keeps a vertical span as a top and bottom pair that can only grow downward as later spans are
 * merged in through Insert. It saves both values under the keys top and bottom. On load, a missing
 * key becomes 0 with a logged warning.
 */
using System;
using System.Runtime.Serialization;
using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.Document
{
    [Serializable()]
    public class Line : ISerializable { 
        private int top; 
        public int bottom;

        public int Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        public int Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        public Line(int top, int bottom) 
        { 
          this.top = top; 
          this.bottom = bottom; 
        } 

        /// <summary>
        /// Rejects a span that starts above this line's top; otherwise it grows the bottom as
        /// needed. For example, a line from 10 to 20 given 12 to 25 ends up from 10 to 25 and
        /// returns true.
        /// </summary>
        public bool Insert(int top, int bottom) 
        { 
          if (top < this.top) 
          { 
              return false; 
          } 
          // A span lying wholly inside leaves the line unchanged but is still accepted: a line
          // from 10 to 20 given 12 to 15 stays 10 to 20 and returns true.
          if (bottom > this.bottom) 
          { 
              this.bottom = bottom; 
          } 
          return true; 
        } 

        #region ISerializable Members

        /// <summary>
        /// These key names must match the ones the serialization constructor reads, or the values
        /// fall back to 0 on load.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("top", this.top);
            info.AddValue("bottom", this.bottom);
        }

        /// <summary>
        /// Each field is read on its own, so losing one value does not stop the other from loading.
        /// </summary>
        public Line(SerializationInfo info, StreamingContext context)
        {
            try { this.top = info.GetInt32("top"); }
            catch { 
                this.top = 0;
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Line: top not found, initialising with 0"));
            }

            try { this.bottom = info.GetInt32("bottom"); }
            catch { 
                this.bottom = 0;
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Line: bottom not found, initialising with 0"));
            }
        }
        #endregion
    } 
}
