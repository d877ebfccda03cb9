using System.Drawing;

namespace Main.Modules.Core
{
    /// <summary>
    /// Item of the Insight thread combo: a task (header row, not selectable) or one thread of it.
    /// </summary>
    public class ThreadListState
    {
        public ThreadListState(nodeData node)
        {
            Node = node;
        }

        public nodeData Node { get; }

        public bool Selectable => Node.type != nodeData.nodeType.TASK;

        /// <summary>Row text in the drop-down list.</summary>
        public string ThreadText
        {
            get
            {
                if (Node.type == nodeData.nodeType.TASK)
                    return Node.task.name;
                if (Node.type == nodeData.nodeType.PROGRAM)
                    return Node.Name ?? "PROGRAM";
                return string.IsNullOrEmpty(Node.Path) ? Node.Name : Node.Path;
            }
        }

        /// <summary>Text of the combo's edit part; also what ComboBox.Text matches.</summary>
        public string DisplayText => Selectable ? Node.task.name + ": " + ThreadText : ThreadText;

        public Image Image => Selectable ? Node.codeNode?.Icon : null;

        public override string ToString() => DisplayText;
    }
}
