/*
 * Serializable record that points to an element by file name, element name, type, display name and
 * virtual directory ID. Each property reads and writes its backing field directly, with no checks
 * or change events.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalriVio.Model {
  [Serializable()]
  public class CInfoElementDescriptor  {
    /// <summary>
    /// Strings start empty and the ID starts as Guid.Empty, so a new descriptor has no nulls until
    /// a caller assigns one.
    /// </summary>
    private string m_FileName = string.Empty;
    private string m_Type = string.Empty;
    private string m_ElementName = string.Empty;
    private string m_DisplayName = string.Empty;
    public string Type {
      get { return m_Type; }
      set { m_Type = value; }
    }
    public string FileName {
      get { return m_FileName; }
      set { m_FileName = value; }
    }
    public string ElementName {
      get { return m_ElementName; }
      set { m_ElementName = value; }
    }
    public string DisplayName {
      get { return m_DisplayName; }
      set { m_DisplayName = value; }
    }
    private Guid m_VirtualDirID = Guid.Empty;

    public Guid VirtualDirID {
      get { return m_VirtualDirID; }
      set { m_VirtualDirID = value; }
    }
  }
}
