/*
 * Members shared by elements, pages, sequences and their collections: name, description, file and
 * directory, virtual directory ID, Save and Init.
 */
using System;

namespace CalriVio.Model
{
  public interface IInfoBaseModel
  {
    string ModelName { get; set; }

    string Description { get; set; }

    /// <summary>
    /// Type and DisplayName are read-only here, unlike the other descriptive members.
    /// </summary>
    string Type { get; }

    string DisplayName { get; }

    void Save(string FileName);

    void Init();

    string ModelFileName { get; set; }

    string ModelDirectory { get; set; }

    Guid VirtualDirID { get; set; }
  }
}
