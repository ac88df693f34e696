// Stand-in for MigraDoc (not served): an image placed in a section's body from a picture file.
namespace MigraDoc.DocumentObjectModel.Shapes
{
    public class Image
    {
        internal Image(string name) { Name = name; }

        internal string Name { get; }

        /// <summary>Whether Width was set; else the picture keeps its own size.</summary>
        internal bool HasWidth { get; private set; }

        private Unit width;

        /// <summary>When set, a set width scales the height to match.</summary>
        public bool LockAspectRatio { get; set; }

        public Unit Width
        {
            get => width;
            set { width = value; HasWidth = true; }
        }
    }
}
