/*
 * Holds one node of a tree of named items, each carrying icon paths, a display name, a group flag,
 * a numeric id and its own list of child nodes, so nodes can nest to any depth.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Prod_FT1601Debugger
{
    class PropertyNodeItem
    {
        private string icon;
        private string editIcon;
        private string displayName;
        private string name;
        private bool isGroup;
        private int articleId;
        private List<PropertyNodeItem> children;

        public string Icon { get => icon; set => icon = value; }
        public string EditIcon { get => editIcon; set => editIcon = value; }
        public string DisplayName { get => displayName; set => displayName = value; }
        public string Name { get => name; set => name = value; }
        public bool IsGroup { get => isGroup; set => isGroup = value; }
        public int ArticleId { get => articleId; set => articleId = value; }
        public List<PropertyNodeItem> Children { get => children; set => children = value; }

        public PropertyNodeItem()
        {
            // Starting with an empty list lets callers add children right away without a null
            // check, though the property setter can still replace it with null.
            Children = new List<PropertyNodeItem>();
        }
    }
}
