using System;

namespace NetMeetClient
{
    /// <summary>
    /// Plain holder for one keypad response; no logic runs on its values.
    /// </summary>
    public class ResponsePar
    {     
        public String BaseTag
        {
            get;set;
        }
        public String KeyID
        {
            get;
            set;
        }
        /// <summary>
        /// keypad key value
        /// </summary>
        public String KeyValue
        {
            get;
            set;
        }
       
        /// <summary>
        /// Response feedback speed value
        /// </summary>
        public double Speed
        {
            get;
            set;
        }

        /// <summary>
        /// The time of the feedback.
        /// </summary>
        public DateTime Time
        {
            get;
            set;
        }
        /// <summary>
        /// Distinguishable Correct
        /// </summary>
        public Int32 Correct
        {
            // Int32 rather than bool, so values other than 0 and 1 are kept as sent.
            get;set;
        }
      
        public double Score
        {
            get;
            set;
        }
    }
}
