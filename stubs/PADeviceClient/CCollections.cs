// Stand-in for the device maker's client library (see CCalviTroPacket.cs): its two collections.
using System.Collections;

namespace PADeviceClient
{
    /// <summary>
    /// A queue that many threads share: setting Data adds an item, reading Data takes the oldest
    /// one out (null when empty).
    /// </summary>
    public class CQUEUE
    {
        private Queue qData = new Queue();

        public object Data
        {
            get
            {
                lock (qData)
                {
                    return qData.Count > 0 ? qData.Dequeue() : null;
                }
            }
            set
            {
                lock (qData)
                {
                    qData.Enqueue(value);
                }
            }
        }

        public int Count
        {
            get
            {
                lock (qData)
                {
                    return qData.Count;
                }
            }
        }

        public void Clear()
        {
            lock (qData)
            {
                qData.Clear();
            }
        }
    }

    public class CARRAYLIST
    {
        private ArrayList aData = new ArrayList();

        public int Count
        {
            get { return aData.Count; }
        }

        public object this[int iIndex]
        {
            get { return aData[iIndex]; }
            set { aData[iIndex] = value; }
        }

        public int Add(object oValue)
        {
            return aData.Add(oValue);
        }

        public void Clear()
        {
            aData.Clear();
        }
    }
}
