/*
 * Holds the state of one caption entry: its text, colours, image placement, indent, mouse and
 * highlight flags, plus the graphics paths and bound collection that other code attaches to it.
 * The first constructor makes a group item with an explicit expanded state, the second an item
 * carrying an image, the third a plain coloured item, and the parameterless one an empty
 * placeholder with a transparent background. The Text setter raises CaptionTextChanged only when
 * the value actually changes. The CaptionPath and InnerPath setters dispose the path they replace,
 * so a path belongs to the item once assigned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class MatrixCaptionItem
    {
        public Bitmap TextBitmap;

        #region fields
        private Color foreColor;
        private Color backColor;
        private Color innerBackColor;
        private Color highlightColor;

        private string text;
        /// <summary>
        /// Starts at the origin, and no constructor changes it.
        /// </summary>
        PointF textOffset = new PointF(0.0f, 0.0f);

        /// <summary>
        /// Starts true, so only the group constructor gives a different expanded state.
        /// </summary>
        private bool expanded = true;
        private PointF imageOffset;
        private SizeF imageSize;
        private RectangleF imageRectangle;
        private Bitmap image;

        private int edgeWidth;
        private float indent;

        /// <summary>
        /// Set only by the parameterless constructor and exposed read-only.
        /// </summary>
        private bool isEmpty;
        private bool mouseDown;
        private bool mouseDownOnImage;
        private bool highlighted;
        /// <summary>
        /// Becomes true only through the first constructor, and IsGroup has no setter.
        /// </summary>
        private bool isGroup;
        private bool allowEdit;

        private GraphicsPath captionPath;
        private GraphicsPath innerPath;
        private PointF upperLeft;

        private BindingCollection bc;
        #endregion

        public MatrixCaptionItem(string caption, Color foreColor, Color backColor, Color innerBackColor, Color highlightColor, PointF imageOffset, SizeF imageSize, bool expanded)
        {
            // Assigns through the properties, so the Text setter runs, but no handler can be
            // attached yet, so no event fires.
            this.Text = caption;
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.InnerBackColor = innerBackColor;
            this.HighlightColor = highlightColor;
            this.ImageOffset = imageOffset;
            this.ImageSize = imageSize;
            this.Expanded = expanded;
            this.isGroup = true;
            allowEdit = true;
        }

        /// <summary>
        /// Writes the fields directly instead of going through the properties; Expanded keeps its
        /// default of true and isGroup stays false.
        /// </summary>
        public MatrixCaptionItem(string caption, Color foreColor, Color backColor, Color innerBackColor, Color highlightColor, PointF imageOffset, SizeF imageSize, Bitmap image)
        {
            this.text = caption;
            this.foreColor = foreColor;
            this.backColor = backColor;
            this.innerBackColor = innerBackColor;
            this.highlightColor = highlightColor;
            this.ImageOffset = imageOffset;
            this.ImageSize = imageSize;
            this.Image = image;
            allowEdit = true;
        }

        public MatrixCaptionItem(string caption, Color foreColor, Color backColor, Color innerBackColor, Color highlightColor)
        {
            this.Text = caption;
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.InnerBackColor = innerBackColor;
            this.HighlightColor = highlightColor;
            allowEdit = true;
        }

        /// <summary>
        /// allowEdit stays false here, and every colour except BackColor keeps its default empty
        /// value.
        /// </summary>
        public MatrixCaptionItem()
        {
            isEmpty = true;
            // text is null before this line, so the Text setter counts this as a change, but it
            // raises nothing because no handler is attached yet.
            this.Text = string.Empty;
            this.BackColor = Color.Transparent;
        }

        #region properties
        public bool MouseDown
        {
            get { return mouseDown; }
            set { mouseDown = value; }
        }

        public bool MouseDownOnImage
        {
            get { return mouseDownOnImage; }
            set { mouseDownOnImage = value; }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public bool Highlighted
        {
            get { return highlighted; }
            set { highlighted = value; }
        }

        public bool IsGroup
        {
            get { return isGroup; }
        }

        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; }
        }

        public int EdgeWidth
        {
            get { return edgeWidth; }
            set { edgeWidth = value; }
        }

        public float Indent
        {
            get { return indent; }
            set { indent = value; }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public Color InnerBackColor
        {
            get { return innerBackColor; }
            set { innerBackColor = value; }
        }

        public Color HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; }
        }

        public string Text
        {
            get { return text; }
            set{ 
                // String inequality compares by value: setting "A" over "A" gives false and raises
                // nothing, while setting "" over null gives true.
                bool changed = (text != value);
                text = value;
                if (changed && CaptionTextChanged != null)
                {
                    // The handler receives the new text, already stored.
                    CaptionTextChanged(this, text);
                }
            }
        }

        public PointF ImageOffset
        {
            get { return imageOffset; }
            set { imageOffset = value; }
        }

        public SizeF ImageSize
        {
            get { return imageSize; }
            set { imageSize = value; }
        }

        public RectangleF ImageRectangle
        {
            get { return imageRectangle; }
            set { imageRectangle = value; }
        }

        public Bitmap Image
        {
            get { return image; }
            set { image = value; }
        }

        public PointF TextOffset
        {
            get { return textOffset; }
            set { textOffset = value; }
        }

        public GraphicsPath CaptionPath
        {
            get { return captionPath; }
            set 
            {
                // The replaced path is disposed before the new one is kept. Assigning null
                // disposes the old path and clears the property.
                if (captionPath != null)
                {
                    captionPath.Dispose();
                }
                captionPath = value;
            }
        }

        public GraphicsPath InnerPath
        {
            get { return innerPath; }
            set
            {
                // Follows the same replace-and-dispose rule as CaptionPath.
                if (innerPath != null)
                {
                    innerPath.Dispose();
                }
                innerPath = value;
            }
        }

        public PointF UpperLeft
        {
            get { return upperLeft; }
            set { upperLeft = value; }
        }

        public BindingCollection BindingCollection
        {
            get { return bc; }
            set { bc = value; }
        }
        #endregion

        /// <summary>
        /// Raised only from the Text setter, and only when the value really changes.
        /// </summary>
        public event CaptionItemTextChangedEvent CaptionTextChanged;
    }
}
