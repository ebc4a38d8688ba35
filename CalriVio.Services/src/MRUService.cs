/*
 * Keeps the recent-file list in m_Files, filled from the memento when the service starts. Each
 * AddFile moves the file to the front, trims the list to MaxFiles and writes the whole list back.
 * Without a service host or memento service the list lives only in memory.
 */
using System;
using System.Collections.Generic;
using PortalBuilder.Base;
namespace CalriVio.Services {
    /// <summary>
    /// Recently used files, the latest first, without repeats and at most MaxFiles of them; kept
    /// between runs in the memento "MRU_MEMENTO".
    /// </summary>
    public class MRUService : AbstractService, IMRUService {
        private const int MaxFiles = 10;
        private const string MementoID = "MRU_MEMENTO";
        private List<string> m_Files = new List<string>();

        public MRUService() { }
        public override void InitilizeService(ConfigCollection config) {
            base.InitilizeService(config);
            IMementoState state = Memento != null ? Memento.GetMemento(MementoID) : null;
            if (state != null) {
                m_Files.AddRange((string[])state.GetValue("Files"));
            }
            m_IsInitalized = true;
        }
        #region IMRUService Members
        /// <summary>
        /// For [a, b, c], AddFile(b) gives [b, a, c]; an eleventh distinct file pushes the oldest
        /// off the end.
        /// </summary>
        public void AddFile(string FileName) {
            m_Files.Remove(FileName);
            m_Files.Insert(0, FileName);
            if (m_Files.Count > MaxFiles) {
                m_Files.RemoveRange(MaxFiles, m_Files.Count - MaxFiles);
            }
            if (Memento != null) {
                MementoState state = new MementoState(MementoID);
                state.AddValue("Files", m_Files.ToArray());
                Memento.SaveMemento(state);
            }
        }
        public string[] GetMRUList() {
            // ToArray hands out a copy, so callers cannot change the list.
            return m_Files.ToArray();
        }
        #endregion
        private IMementoService Memento {
            get {
                IServiceHost host = ((IServiceHostProvider)this).Services;
                return host != null ? (IMementoService)host.GetService(typeof(IMementoService)) : null;
            }
        }
    }
}
