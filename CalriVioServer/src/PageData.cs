using System;

namespace CalriVio.Server
{
    /// <summary>
    /// Presentations data. Stores enough data to start the presentation playing any time.
    /// </summary>
    class PageData
    {
        #region Public fields
        /// <summary>
        /// These defaults are replaced from the loaded page before the entry is stored.
        /// </summary>
        public string FileName = string.Empty;
        public DateTime StartTime = DateTime.Now;
        public DateTime EndTime = DateTime.Now;
        public string ModelName = string.Empty;
        #endregion

        #region Constructors
        public PageData()
        {
        }
        #endregion
    }
}
