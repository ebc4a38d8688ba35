/*
 * Pad contract for elements and virtual directories shown in a tree: create, rename, delete,
 * insert and open elements, and add, delete or rename virtual directories, each by node.
 */
using System;
using CalriVio.Model;


namespace PortalBuilder.IDE
{
    public interface IElementsPad : IPadContent
    {

        /// <summary>
        /// Creation takes an untyped parent and a type name instead of a tree node.
        /// </summary>
        void CreateNewElement(object Parent, string Type);
        void RenameElement(CustomTreeNode Node);
        void DeleteElement(CustomTreeNode Node);
        void InsertElement(CustomTreeNode Node);
        void OpenElement(CustomTreeNode Node);

        void AddNewVirtualDir(CustomTreeNode Node);
        void DeleteVirtualDir(CustomTreeNode Node);
        void RenameVirtualDir(CustomTreeNode Node);
    }
}
