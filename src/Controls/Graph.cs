using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Dratavia.BRABEVIO.Controls
{
	/// <summary>
	/// Line plot control. Each data set is a pair of XData/YData rows mapped to pixel coordinates.
	/// Call InitXData/InitYData after assigning data and UpdateXData/UpdateYData after data, range
	/// or size changes, before painting.
	/// </summary>
	[System.ComponentModel.DefaultEvent("ValueChanged")]
	public class Graph : Control
	{
		public event GetCustomClipEvt GetCustomClip;

		private System.ComponentModel.Container components = null;

		private int dataSetCount = 0;
		private Color[] dataSetColors = new Color[] { Color.Red };
		private float dataPenWidth = 2;

		// xData points are points in the user's world, xGraphData
		// points are in the coordinate system of the graph's control
		private double[][] xData = new double[0][];
		/// <summary>
		/// Same shape as xData. It holds the pixel offsets of each point relative to the origin
		/// offset.
		/// </summary>
		private double[][] xGraphData = new double[0][];
		private double xMax = 0;
		private double xMin = 0;
		private double xOrigin = 0;
		private GraphTick[] xTickData = new GraphTick[0];
		private bool xIsLogarithmic = false;
		private bool xShowGrid = false;
		private string xCaption = String.Empty;
		/// <summary>
		/// Zero or less produces no ticks.
		/// </summary>
		private int xTickFrequency = 0;
		private double xTickStartValue = 0.0;
		/// <summary>
		/// Setting this makes the next paint rebuild the tick array, so axis settings cost nothing
		/// until then.
		/// </summary>
		private bool xTicksNeedRecalc = false;
		private bool xShowAxis = true;

		private double[][] yData = new double[0][];
		private double[][] yGraphData = new double[0][];
		private double yMax = 0;
		private double yMin = 0;
		private double yOrigin = 0;
		private GraphTick[] yTickData = new GraphTick[0];
		private bool yIsLogarithmic = false;
		private bool yShowGrid = false;
		private string yCaption = String.Empty;
		private int yTickFrequency = 0;
		private double yTickStartValue = 0.0;
		private bool yTicksNeedRecalc = false;
		private bool yShowAxis = true;
		
		private Color backgroundColor = Color.GhostWhite;
		private Color axesColor = Color.Black;
		private Color captionColor = Color.Black;
		private Color foregroundColor = Color.Black;
		private Color gridColor = Color.LightGray;
		private Color borderColor = Color.Gray;
		/// <summary>
		/// Space in pixels that is left of the Y axis and below the X axis, for captions.
		/// </summary>
		private PointF originOffset = new PointF(25, 25);

		public Graph()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.DoubleBuffered = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		/////////////////////////////////////////////////////////////////////////
		#region - Control Data Population Members -

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataSetCount
		{
			// Painting indexes DataSetColors, xGraphData and yGraphData by this count, so each
			// must have at least this many entries.
			get { return dataSetCount; }
			set { dataSetCount = value; }
		}

		public Color[] DataSetColors
		{
			get { return dataSetColors; }
			set { dataSetColors = value; }
		}
		
		public float DataPenWidth
		{
			get { return dataPenWidth; }
			set { dataPenWidth = value; }
		}

		#region X Axis Data Members

		#region xData

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double[][] XData
		{
			get { return xData; }
			set { xData = value; }
		}

		/// <summary>
		/// Sizes xGraphData to match xData row for row. Call it after XData is replaced, or
		/// UpdateXData indexes out of range.
		/// </summary>
		public void InitXData()
		{
			xGraphData = new double[xData.GetLength(0)][];
			for(int i=0; i<xData.GetLength(0); i++) {
				xGraphData[i] = new double[xData[i].GetLength(0)];
			}
		}

		#endregion

		public double XMax
		{
			get { return xMax; }
			set 
			{ 
				xMax = value; 
				xTicksNeedRecalc = true;
			}
		}

		public double XMin
		{
			get { return xMin; }
			set 
			{ 
				xMin = value; 
				xTicksNeedRecalc = true;
			}
		}

		public double XOrigin
		{
			get { return xOrigin; }
			set 
			{ 
				xOrigin = value; 
				xTicksNeedRecalc = true;
			}
		}

		public bool XIsLogarithmic
		{
			get { return xIsLogarithmic; }
			set 
			{ 
				xIsLogarithmic = value; 
				xTicksNeedRecalc = true;
			}
		}

		public string XCaption
		{
			get { return xCaption; }
			set { xCaption = value; }
		}

		public int XTickFrequency
		{
			get { return xTickFrequency; }
			set 
			{ 
				xTickFrequency = value; 
				xTicksNeedRecalc = true;
			}
		}

		public double XTickStartValue
		{
			get { return xTickStartValue; }
			set 
			{ 
				xTickStartValue = value; 
				xTicksNeedRecalc = true;
			}
		}
		#endregion
		
		#region Y Axis Data Members
		#region yData

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double[][] YData
		{
			get { return yData; }
			set { yData = value; }
		}

		/// <summary>
		/// Sizes yGraphData to match yData. Call it after YData is replaced.
		/// </summary>
		public void InitYData()
		{
			yGraphData = new double[yData.GetLength(0)][];
			for(int i=0; i<yData.GetLength(0); i++) {
				yGraphData[i] = new double[yData[i].GetLength(0)];
			}
		}
		#endregion

		public double YMax
		{
			get { return yMax; }
			set 
			{
				yMax = value; 
				yTicksNeedRecalc = true;
			}
		}

		public double YMin
		{
			get { return yMin; }
			set 
			{
				yMin = value; 
				yTicksNeedRecalc = true;
			}
		}

		public double YOrigin
		{
			get { return yOrigin; }
			set 
			{ 
				yOrigin = value; 
				yTicksNeedRecalc = true;
			}
		}

		public bool YIsLogarithmic
		{
			get { return yIsLogarithmic; }
			set 
			{ 
				yIsLogarithmic = value; 
				yTicksNeedRecalc = true;
			}
		}

		public string YCaption
		{
			get { return yCaption; }
			set { yCaption = value; }
		}

		public int YTickFrequency
		{
			get { return yTickFrequency; }
			set 
			{ 
				yTickFrequency = value; 
				yTicksNeedRecalc = true;
			}
		}

		public double YTickStartValue
		{
			get { return yTickStartValue; }
			set 
			{ 
				yTickStartValue = value; 
				yTicksNeedRecalc = true;
			}
		}

		#endregion
		#endregion
		/////////////////////////////////////////////////////////////////////////
		/////////////////////////////////////////////////////////////////////////
		#region - Graph Control Drawing Attributes -

		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set 
			{ 
				this.backgroundColor = value; 
			}
		}

		public Color AxesColor
		{
			get { return axesColor; }
			set { axesColor = value; }
		}

		public Color CaptionColor
		{
			get { return captionColor; }
			set { captionColor = value; }
		}

		public Color ForegroundColor
		{
			get { return foregroundColor; }
			set { foregroundColor = value; }
		}

		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public float XOriginOffset
		{
			get { return originOffset.X; }
			set { originOffset.X = value; }
		}

		public float YOriginOffset
		{
			get { return originOffset.Y; }
			set { originOffset.Y = value; }
		}

		public bool XShowGrid
		{
			get { return xShowGrid; }
			set { xShowGrid = value; }
		}

		public bool XShowAxis
		{
			get { return xShowAxis; }
			set { xShowAxis = value; }
		}

		public bool YShowAxis
		{
			get { return yShowAxis; }
			set { yShowAxis = value; }
		}

		public bool YShowGrid
		{
			get { return yShowGrid; }
			set { yShowGrid = value; }
		}

		#endregion
		/////////////////////////////////////////////////////////////////////////

		private class GraphTick
		{
			public float DrawingCoordinate = 0;
			public double GraphCoordinate = 0;
			public string Caption = null;
			public float Height = 0;
		}
		/// <summary>
		/// Paints in order: background, grid, clipped data lines, then axes, ticks and captions
		/// over them. Any exception stops the paint but is swallowed.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if(!Visible) {
				return;
			}

			Pen axesPen = new Pen(AxesColor);
			Brush captionBrush = new SolidBrush(CaptionColor);
			Pen gridPen = new Pen(GridColor);
			Pen borderPen = new Pen(BorderColor);

			try {
				// Draw the graph background, grid and axes
				Graphics g = pe.Graphics;

				// Plot area size in pixels once the origin offset and padding are removed.
				float width = ClientSize.Width - originOffset.X - Padding.Left - Padding.Right;
				float height = ClientSize.Height - originOffset.Y - Padding.Top - Padding.Bottom;
			
				g.Clear(BackgroundColor);

				// Ticks are rebuilt here and not in the setters, because the scale factor depends
				// on the current client size.
				if(xTicksNeedRecalc) {
					CalculateTickData(ref xTickData, xTickFrequency, xTickStartValue, xIsLogarithmic, 
						XScaleFactor(), XRange(), xOrigin, xMin);
					xTicksNeedRecalc = false;
				}

				if(xShowGrid) {
					for(int i=0; i<xTickData.Length; ++i) {
						// g.Graphics can't accept infinity coordinates, so instead, we just don't draw...
						// we don't lose any info since axes still get drawn even if those are off the screen.
						if(float.IsNaN(xTickData[i].DrawingCoordinate) || 
							float.IsNegativeInfinity(xTickData[i].DrawingCoordinate)) {
							continue;
						}

						g.DrawLine(gridPen, xTickData[i].DrawingCoordinate + originOffset.X, 1 + Padding.Top, 
							xTickData[i].DrawingCoordinate + originOffset.X, height + Padding.Top);
					}
				}

				if(yTicksNeedRecalc) {
					CalculateTickData(ref yTickData, yTickFrequency, yTickStartValue, 
						yIsLogarithmic, YScaleFactor(), YRange(), yOrigin, yMin);
					yTicksNeedRecalc = false;
				}

				if(yShowGrid) {
					for(int i=0; i<yTickData.Length; ++i) {
						// g.Graphics can't accept infinity coordinates, so instead, we just don't draw...
						// we don't lose any info since axes still get drawn even if those are off the screen.
						if(float.IsNaN(yTickData[i].DrawingCoordinate) ||
							float.IsNegativeInfinity(yTickData[i].DrawingCoordinate)) {
							continue;
						}
						g.DrawLine(gridPen, originOffset.X + Padding.Left, height - yTickData[i].DrawingCoordinate + Padding.Top, 
							ClientRectangle.Width - Padding.Right, height - yTickData[i].DrawingCoordinate + Padding.Top);
					}
				}

				// The smoothing and clip apply only to the data lines and are restored before the
				// axes are drawn.
				System.Drawing.Drawing2D.GraphicsState graphState = g.Save();
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

				// call the custom clip event
				if(GetCustomClip != null)
					GetCustomClip( g );

				// Clip the drawn data to our client area
				g.SetClip( new RectangleF( originOffset.X + Padding.Left, Padding.Top, width, height ), 
					System.Drawing.Drawing2D.CombineMode.Intersect );

				// Draw the graphed data
				for(int i=0; i<DataSetCount; ++i) {
					Pen dataPen = new Pen(DataSetColors[i]);
					try {
						dataPen.Width = dataPenWidth;
						// Each segment joins point j to j+1, so a set with fewer than two points
						// draws nothing. The loop is bounded by the x row, so the y row must be at
						// least as long.
						for(int j=0; j<xGraphData[i].GetLength(0)-1; ++j) {

							// A segment is dropped when an end is NaN or infinite, which makes the sum
							// of its ends so. Log of zero or a negative value yields NaN or -Infinity here.
							double ends = xGraphData[i][j] + yGraphData[i][j] + xGraphData[i][j+1] + yGraphData[i][j+1];
							if(double.IsNaN(ends) || double.IsInfinity(ends)) {
								continue;
							}

							g.DrawLine( dataPen, 
										Convert.ToSingle(xGraphData[i][j]   + originOffset.X), 
										Convert.ToSingle(yGraphData[i][j]   - originOffset.Y),
										Convert.ToSingle(xGraphData[i][j+1] + originOffset.X), 
										Convert.ToSingle(yGraphData[i][j+1] - originOffset.Y));
						}
					}
					finally	{
						// ditch the gdi handle
						if(dataPen != null) dataPen.Dispose();
					}
				}

				g.Restore(graphState);

				// Draw the axes and graph decorations

				if(xShowAxis) {
					g.DrawLine(axesPen, originOffset.X, height + Padding.Top, 
						ClientRectangle.Width - Padding.Right, height + Padding.Top); 
				}

				for(int i=0; i<xTickData.Length; ++i) {

					// g.Graphics can't accept infinity coordinates, so instead, we just don't draw...
					// we don't lose any info since axes still get drawn even if those are off the screen.
					if(float.IsNaN(xTickData[i].DrawingCoordinate) ||
						float.IsNegativeInfinity(xTickData[i].DrawingCoordinate)) {
						continue;
					}

					if(xTickData[i].Caption != null) {
						SizeF sz = g.MeasureString(xTickData[i].Caption, Font);
						// Captions are centred on the tick by subtracting half the measured width.
						g.DrawString(xTickData[i].Caption, Font, captionBrush, xTickData[i].DrawingCoordinate + originOffset.X + Padding.Left - sz.Width/2, height + 5 + Padding.Top);
					}

					if(xTickData[i].Height > 0) {
						g.DrawLine(axesPen, xTickData[i].DrawingCoordinate + originOffset.X + Padding.Left, 
							height - xTickData[i].Height/2 + Padding.Top, 
							xTickData[i].DrawingCoordinate + originOffset.X + Padding.Left, 
							height + xTickData[i].Height/2 + Padding.Top); 
					}
				}
				if(xCaption != null && xCaption != string.Empty) {
					g.DrawString(xCaption, Font, captionBrush, originOffset.X, height + 10 + Padding.Top);
				}

				if(yShowAxis) {
					g.DrawLine(axesPen, originOffset.X + Padding.Left, 1 + Padding.Top, 
						originOffset.X + Padding.Left, height + Padding.Top); 
				}

				for(int i=0; i<yTickData.Length; ++i) {

					// g.Graphics can't accept infinity coordinates, so instead, we just don't draw...
					// we don't lose any info since axes still get drawn even if those are off the screen.
					if(float.IsNaN(yTickData[i].DrawingCoordinate) 
						|| float.IsNegativeInfinity(yTickData[i].DrawingCoordinate))
					{
						continue;
					}

					if(yTickData[i].Caption != null) {
						SizeF sz = g.MeasureString(yTickData[i].Caption, Font);
						g.DrawString(yTickData[i].Caption, Font, captionBrush, originOffset.X + Padding.Left - sz.Width - 5, 
							height - yTickData[i].DrawingCoordinate - sz.Height/2 + Padding.Top);
					}

					if(yTickData[i].Height > 0) {
						g.DrawLine(axesPen, originOffset.X + Padding.Left - yTickData[i].Height/2, 
							height - yTickData[i].DrawingCoordinate + Padding.Top, 
							originOffset.X + Padding.Left + yTickData[i].Height/2, 
							height - yTickData[i].DrawingCoordinate + Padding.Top); 
					}
				}
				if(yCaption != null && yCaption != string.Empty) {
					g.DrawString(yCaption, Font, captionBrush, originOffset.X + Padding.Left + 5, Padding.Top);
				}

				// Draw the graph border
				g.DrawRectangle(borderPen, 0, 0, ClientSize.Width-1, ClientSize.Height-1);
			}
			catch(Exception ex) {
				ex.ToString();	// Eat non-fatal graph exceptions
			}
			finally {
				// Clean up any GDI handles
				axesPen.Dispose();
				gridPen.Dispose();
				captionBrush.Dispose();
				borderPen.Dispose();
			}

			// DON'T DELETE THIS!
			//
			// If we don't call base.OnPaint() at the end, instead of painting ourselves over top of any images that 
			// happen to poke up from behind our control (as we would like), we would erase this plastered image 
			// entirely.  Therefore, we need to call base.OnPaint() at the end so that the base class' event handlers 
			// for OnPaint() are called and so that the "standard" UserControl (aka Control) painting gets done.  
			//
			// See DoubleBuffered property!
			//
			base.OnPaint(pe);
		}

		protected override void OnResize(EventArgs e) 
		{
			// Scale factors depend on client size, so the ticks are rebuilt at the next paint. Plot
			// points are recomputed by the caller through UpdateXData/UpdateYData.
			xTicksNeedRecalc = yTicksNeedRecalc = true;
			this.Invalidate();
			base.OnResize(e);
		}

		// After the source data changes this method needs to be called to recalc plot points
		// from some perspective.
		public void UpdateXData()
		{
			// Because xData points are points in the user's world, let xData points be positioned relative
			// to the "world origin" at 0,0.  The buffered graph points, after being drawn, will be offset
			// by "origin offsets" so the origin from the perspective of the point data will appear at the 
			// designated origin offset.
			double scaleFactor = XScaleFactor();
			for(int i=0; i<DataSetCount; i++) {
				for(int j=0; j<xData[i].GetLength(0); j++) {

					if(XIsLogarithmic) {
						// Values of zero or less give NaN or -Infinity and are skipped when
						// painting. The same applies to XOrigin.
						xGraphData[i][j] = 
							(Math.Log10(xData[i][j])   * scaleFactor) - 
							(Math.Log10(XOrigin) * scaleFactor);
					}
					else {
						xGraphData[i][j] = 
							(xData[i][j] - XOrigin) * scaleFactor;
					}
				}
			}
		}

		// After the source data changes this method needs to be called to recalc plot points
		// from some perspective.
		public void UpdateYData()
		{
			// Because yData points are points in the user's world, let yData points be positioned relative
			// to the "world origin" at 0,0.  The buffered graph points, after being drawn, will be offset
			// by "origin offsets" so the origin from the perspective of the point data will appear at the 
			// designated origin offset.
			double scaleFactor = YScaleFactor();
			for(int i=0; i<DataSetCount; i++) {
				for(int j=0; j<yData[i].GetLength(0); j++) {

					if(YIsLogarithmic) {
						yGraphData[i][j] = 
							ClientRectangle.Height - 
							(Math.Log10(yData[i][j])   * scaleFactor) + 
							(Math.Log10(YOrigin) * scaleFactor);
					}
					else {
						yGraphData[i][j] = 
							ClientRectangle.Height - 
							((yData[i][j] - YOrigin) * scaleFactor);
					}
				}
			}
		}

		/// <summary>
		/// Appends a line in data coordinates to a caller's clip path. A null path is ignored. The
		/// X branches add the origin offset and the Y branches subtract it.
		/// </summary>
		public void AddClippingSegment(ref GraphicsPath clipPath, double x1, double y1, double x2, double y2)
		{
			if(clipPath == null)
				return;

			// Calculate the X coordinates for the requested line
			float gx1, gx2;
			double xScaleFactor = XScaleFactor();
			
			if(XIsLogarithmic) {
				gx1 = (float)(originOffset.X + (Math.Log10(x1) * xScaleFactor) - (Math.Log10(XOrigin) * xScaleFactor));
				gx2 = (float)(originOffset.X + (Math.Log10(x2) * xScaleFactor) - (Math.Log10(XOrigin) * xScaleFactor));
			}
			else {
				gx1 = (float)(originOffset.X + ((x1 - XOrigin) * xScaleFactor));
				gx2 = (float)(originOffset.X + ((x2 - XOrigin) * xScaleFactor));
			}

			// Calculate the Y coordinates for the requested line
			float gy1, gy2;
			double yScaleFactor = YScaleFactor();

			if(YIsLogarithmic) {
				gy1 = (float)(ClientRectangle.Height - (Math.Log10(y1)   * yScaleFactor) + 
						(Math.Log10(YOrigin) * yScaleFactor)) - originOffset.Y;
				gy2 = (float)(ClientRectangle.Height - (Math.Log10(y2)   * yScaleFactor) + 
						(Math.Log10(YOrigin) * yScaleFactor)) - originOffset.Y;

			}
			else {
				gy1 = (float)(ClientRectangle.Height - ((y1 - YOrigin) * yScaleFactor)) - originOffset.Y;
				gy2 = (float)(ClientRectangle.Height - ((y2 - YOrigin) * yScaleFactor)) - originOffset.Y; 
			}

			// Add the new clipping segment
			clipPath.AddLine(gx1, gy1, gx2, gy2);
		}

		protected double XScaleFactor()
		{
			double xRange = this.XRange();
			if(!double.IsNaN(xRange)) {
				// Pixels per data unit. A zero range gives Infinity, not NaN, so it is not caught
				// by this check.
				return (ClientRectangle.Width - originOffset.X - Padding.Left - Padding.Right) / xRange;
			}
			// NaN arises from a log range with a non-positive bound. Falling back to 1 keeps the
			// mapping finite.
			return(1);
		}

		protected double XRange()
		{
			if(XIsLogarithmic) {
				// Measured in decades for a log axis. For example 10 to 10000 gives 3.
				return(Math.Abs(Math.Log10(XMax) - Math.Log10(XMin)));
			}
			else {
				return(Math.Abs(XMax - XMin));
			}
		}

		protected double YScaleFactor()
		{
			double yRange = this.YRange();
			if(!double.IsNaN(yRange)) {
				return (ClientRectangle.Height - originOffset.Y - Padding.Top - Padding.Bottom) / this.YRange();
			}
			return(1);
		}

		protected double YRange()
		{
			if(YIsLogarithmic) {
				return(Math.Abs(Math.Log10(YMax) - Math.Log10(YMin)));
			}
			else {
				return(Math.Abs(YMax - YMin));
			}
		}

		/// <summary>
		/// Replaces tickData with a new array. The linear branch steps integer values from
		/// tickStartValue. The log branch writes ten subticks per decade and ignores the start
		/// value and frequency, except that the frequency must be positive.
		/// </summary>
		private void CalculateTickData(ref GraphTick[] tickData, int tickFrequency, 
			double tickStartValue, bool isLogarithmic, double scaleFactor, double range, double origin, double min)
		{
			if(tickFrequency <= 0) {
				tickData = new GraphTick[0];
				return;
			}

			if(isLogarithmic) {

				// Draw 10 graduations between orders of magnitude
				int totalOrders = double.IsNaN(range) || double.IsInfinity(range) ? 0 : Convert.ToInt32(range) + 1;
				int graduations = 10;
				int tickIndex;
				
				tickData = new GraphTick[totalOrders*graduations];
				for(int order=0; order<totalOrders; order++) {
					for(int grad=0; grad<graduations; grad++) {

						tickIndex = (order * graduations) + grad;
						tickData[tickIndex] = new GraphTick();

						// Order 0 gives 10, 20 … 100, and order 1 gives 100 … 1000. Ticks start at
						// 10, not at XMin.
						tickData[tickIndex].GraphCoordinate = (grad+1) *  Math.Pow(10, order+1);	// lower bound, subtick
						tickData[tickIndex].DrawingCoordinate = 
							Convert.ToSingle(
								(Math.Log10(tickData[tickIndex].GraphCoordinate)   * scaleFactor) - 
								(Math.Log10(origin) * scaleFactor));

						// Ticks at or below the minimum keep a zero height, so no mark is drawn,
						// though their caption may still show.
						if(tickData[tickIndex].GraphCoordinate > min) {
							tickData[tickIndex].Height = 6;
						}
						else {
							tickData[tickIndex].Height = 0;
						}

						// Only grad 9 (10×10^(order+1)) is captioned, with 10^(order+2). For
						// example order 0 is captioned "100".
						if((tickData[tickIndex].GraphCoordinate / Math.Pow(10, order+1)) == 10) {		// first subtick, main tick
							tickData[tickIndex].Caption = Math.Pow(10, order+2).ToString();
						}
					}
				}
			}
			else {

				// Caclulate the graduations then convert to drawing coordinates
				int tickValue = Convert.ToInt32(tickStartValue);
				// The start and range are rounded to integers. A range of 100 with frequency 25
				// gives 5 ticks: start, +25 … +100.
				int totalTicks = Convert.ToInt32(range) / tickFrequency + 1;
				tickData = new GraphTick[totalTicks];
				for(int i=0; i<totalTicks; ++i) {
					tickData[i] = new GraphTick();
					tickData[i].GraphCoordinate = tickValue;
					tickData[i].DrawingCoordinate = (float)((tickValue - origin) * scaleFactor);
					tickData[i].Caption = tickValue.ToString();
					
					if(i == 0){
						//Tick at Origin shall not be displayed 
						tickData[i].Height = 0;
					}
					else
					{
					tickData[i].Height = 6;
					}
					tickValue += tickFrequency;
				}
			}
		}
	}
}
