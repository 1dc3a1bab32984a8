/*
 * Clips the window to the outline of the "ScissorsPath" Path resource, so only that shape is drawn
 * and takes clicks. WPF geometry is copied segment by segment into a GDI+ GraphicsPath, turned
 * into a region, and applied to the native window once its handle exists. Whenever the window is
 * activated, it passes activation back to the application's main window.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using RenvoLix.Utilities;
using System.Windows.Interop;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for ScissorsWindow.xaml
    /// </summary>
    public partial class ScissorsWindow : Window
    {
        public ScissorsWindow()
        {
            InitializeComponent();
            this.Activated += new EventHandler(ScissorsWindow_Activated);
        }

        /// <summary>
        /// The native window handle is available from this point on, which InitRegion needs for
        /// WindowInteropHelper.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            InitRegion();
        }

        /// <summary>
        /// Activating the main window on every activation keeps focus and keyboard input there.
        /// </summary>
        void ScissorsWindow_Activated(object sender, EventArgs e)
        {
            (Application.Current.MainWindow as Window).Activate();
        }

        private void InitRegion()
        {
            GraphicsPath path = GetPath();

            System.Drawing.Region rgn = new System.Drawing.Region(path);

            System.Drawing.Graphics g = null;
            IntPtr adapterWindow = new WindowInteropHelper(this).Handle;

            // GetHrgn needs a Graphics to build a region handle for the device, so one is created
            // from this window's handle.
            g = System.Drawing.Graphics.FromHwnd(adapterWindow);
            Win32Functions.SetWindowRgn(adapterWindow, rgn.GetHrgn(g), true);
        }

        private GraphicsPath GetPath()
        {
            // The Path is looked up in the window's own resources; a missing resource or one of
            // another type gives null.
            Path myPath = this.Resources["ScissorsPath"] as Path;
            if (myPath == null)
            {
                return null;
            }
            GraphicsPath path = new GraphicsPath();
            // Flattening replaces curves with straight line segments, so the figures mostly hold
            // polylines, while the Bezier branches cover any curve segments that remain.
            foreach (PathFigure pf in myPath.Data.GetFlattenedPathGeometry().Figures)
            {
                foreach (PathSegment seg in pf.Segments)
                {
                    if (seg is PolyBezierSegment)
                    {
                        PolyBezierSegment polySeg = seg as PolyBezierSegment;
                        // One extra slot holds the figure's start point. For example, 3 segment
                        // points give 4 points, the start plus three for one cubic curve, which
                        // matches the 3n+1 point count GDI+ AddBeziers requires.
                        System.Drawing.PointF[] pf1 = new System.Drawing.PointF[polySeg.Points.Count + 1];
                        pf1[0].X = (float)pf.StartPoint.X;
                        pf1[0].Y = (float)pf.StartPoint.Y;

                        for (Int32 i = 0; i < polySeg.Points.Count; i++)
                        {
                            pf1[i + 1].X = (float)polySeg.Points[i].X;
                            pf1[i + 1].Y = (float)polySeg.Points[i].Y;
                        }
                        path.AddBeziers(pf1);

                    }
                    else if (seg is BezierSegment)
                    {
                        BezierSegment bezSeg = seg as BezierSegment;
                        // One cubic curve is built from the figure's start point and the segment's
                        // three points.
                        path.AddBezier((float)pf.StartPoint.X, (float)pf.StartPoint.Y,
                            (float)bezSeg.Point1.X, (float)bezSeg.Point1.Y,
                            (float)bezSeg.Point2.X, (float)bezSeg.Point2.Y,
                            (float)bezSeg.Point3.X, (float)bezSeg.Point3.Y);

                    }
                    else if (seg is PolyLineSegment)
                    {
                        PolyLineSegment bezSeg = seg as PolyLineSegment;
                        // Slot 0 again holds the figure's start point, so 2 segment points give 3
                        // points and AddLines draws 2 connected lines.
                        System.Drawing.PointF[] pf1 = new System.Drawing.PointF[bezSeg.Points.Count + 1];
                        pf1[0].X = (float)pf.StartPoint.X;
                        pf1[0].Y = (float)pf.StartPoint.Y;

                        for (Int32 i = 0; i < bezSeg.Points.Count; i++)
                        {
                            pf1[i + 1].X = (float)bezSeg.Points[i].X;
                            pf1[i + 1].Y = (float)bezSeg.Points[i].Y;
                        }
                        path.AddLines(pf1);
                    }
                }
                // Closing the figure in GDI+ when WPF marks it closed adds the edge back to the
                // figure's start.
                if (pf.IsClosed)
                {
                    path.CloseFigure();
                }
            }
            return path;
        }
    }
}
