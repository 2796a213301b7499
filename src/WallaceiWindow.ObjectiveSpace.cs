/*
 * Draws the objective-space markers in the helixToolKitMain 3D viewport and removes them again.
 * DrawAxisLabels adds text labels whose number and layout depend on how many dimensions there are.
 * AddPointBox adds one box per call: the first values of the point give its position, the fourth
 * its size, and the fifth and sixth its colour and opacity. AddParetoBoxes adds larger orange
 * boxes at points picked by index. Every add appends to helixToolKitMain.Children, so TrimVisuals,
 * which keeps the first children by position, depends on the order of earlier adds;
 * RemoveBoxVisuals removes boxes by type instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Rhino;
using Rhino.Geometry;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Events;
using LiveCharts.Defaults;

namespace WALLACEI
{
    public partial class WallaceiWindow : Window
    {
        #region 3D & 2D View Function
        /// <summary>
        ///Adds the axis labels and the extra value labels to the 3D view.
        ///PanelCount -> Perforamance space dimension
        /// </summary>
        /// <param name="PanelCount"></param>
        /// <param name="name"></param>
        private void DrawAxisLabels(int PanelCount, List<string> name)
        {
            //Axes name
            //Right
            TextVisual3D textAX1 = new TextVisual3D();
            //up
            TextVisual3D textAX2 = new TextVisual3D();
            //behind
            TextVisual3D textAX3 = new TextVisual3D();
            //new mvsy axis
            TextVisual3D textAX4 = new TextVisual3D();
            //new mvsy axis
            TextVisual3D textAX5 = new TextVisual3D();
            //new mvsy axis
            TextVisual3D textAX6 = new TextVisual3D();




            // The branch is chosen by PanelCount, and each branch reads name[0] up to
            // name[PanelCount - 1], so name must hold at least that many entries. The first three
            // labels sit 10 units out along X, Y and Z, and any further values are stacked as flat
            // text lines below the origin.
            if (PanelCount == 1)
            {
                //Names of the 3D axes
                textAX1.Position = new Point3D(10, 0, 0);
                // Text runs along +X with +Z as its up direction, so the label stands upright
                // beside the X axis at (10, 0, 0).
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // Height 0.5 is in scene units and is the same for every label drawn here, so all
                // labels keep the same size at any camera distance.
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

            }
            else if (PanelCount == 2)
            {
                //Names of the 3D axes
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);


                // The Y label sits at (0, 10, 0) and reads along +Y, still upright with +Z as up.
                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);
            }
            else if (PanelCount == 3)
            {
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);

                // For the Z label the text runs up the Z axis, so +X is used as the up direction,
                // because one vector cannot serve as both the text and the up direction.
                textAX3.Position = new Point3D(0, 0, 10);
                textAX3.TextDirection = new Vector3D(0, 0, 1);
                textAX3.UpDirection = new Vector3D(1, 0, 0);
                textAX3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX3.Text = "Z axis : " + name[2];
                textAX3.Height = 0.5;
                helixToolKitMain.Children.Add(textAX3);
            }
            else if (PanelCount == 4)
            {
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);

                textAX3.Position = new Point3D(0, 0, 10);
                textAX3.TextDirection = new Vector3D(0, 0, 1);
                textAX3.UpDirection = new Vector3D(1, 0, 0);
                textAX3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX3.Text = "Z axis : " + name[2];
                textAX3.Height = 0.5;
                helixToolKitMain.Children.Add(textAX3);

                //New Name
                textAX4.Position = new Point3D(0, -2, 0);
                // With text along +X and up along +Y, this label lies flat in the ground plane at
                // y = -2, which starts the list of extra values below the X axis.
                textAX4.TextDirection = new Vector3D(1, 0, 0);
                textAX4.UpDirection = new Vector3D(0, 1, 0);
                textAX4.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // The fourth value is shown as a text line, not as a spatial axis; AddPointBox
                // uses the fourth value of a point as its box size.
                textAX4.Text = "Filter No.: " + name[3] + " "; //nsy4
                textAX4.Height = 0.5;
                helixToolKitMain.Children.Add(textAX4);
            }
            else if (PanelCount == 5)
            {
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);

                textAX3.Position = new Point3D(0, 0, 10);
                textAX3.TextDirection = new Vector3D(0, 0, 1);
                textAX3.UpDirection = new Vector3D(1, 0, 0);
                textAX3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX3.Text = "Z axis : " + name[2];
                textAX3.Height = 0.5;
                helixToolKitMain.Children.Add(textAX3);

                //New Axis
                textAX4.Position = new Point3D(0, -2, 0);
                textAX4.TextDirection = new Vector3D(1, 0, 0);
                textAX4.UpDirection = new Vector3D(0, 1, 0);
                textAX4.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX4.Text = "Filter No.: " + name[3] + " "; //nsy4
                textAX4.Height = 0.5;
                helixToolKitMain.Children.Add(textAX4);

                // Each further value goes one unit lower: the fifth at y = -3, the sixth at y =
                // -4.
                textAX5.Position = new Point3D(0, -3, 0);
                textAX5.TextDirection = new Vector3D(1, 0, 0);
                textAX5.UpDirection = new Vector3D(0, 1, 0);
                textAX5.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // The fifth value is the one AddPointBox turns into the red-to-blue colour of a
                // box.
                textAX5.Text = "C2 : " + name[4] + " (mvsy)"; //mvsy
                textAX5.Height = 0.5;
                helixToolKitMain.Children.Add(textAX5);

            }
            else if (PanelCount == 6)
            {
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);

                textAX3.Position = new Point3D(0, 0, 10);
                textAX3.TextDirection = new Vector3D(0, 0, 1);
                textAX3.UpDirection = new Vector3D(1, 0, 0);
                textAX3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX3.Text = "Z axis : " + name[2];
                textAX3.Height = 0.5;
                helixToolKitMain.Children.Add(textAX3);

                // New Axis
                textAX4.Position = new Point3D(0, -2, 0);
                textAX4.TextDirection = new Vector3D(1, 0, 0);
                textAX4.UpDirection = new Vector3D(0, 1, 0);
                textAX4.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX4.Text = "Filter No.: " + name[3] + " "; //nsy4
                textAX4.Height = 0.5;
                helixToolKitMain.Children.Add(textAX4);
                textAX5.Position = new Point3D(0, -3, 0);
                textAX5.TextDirection = new Vector3D(1, 0, 0);
                textAX5.UpDirection = new Vector3D(0, 1, 0);
                textAX5.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX5.Text = "C2 : " + name[4] + " (mvsy)"; //mvsy
                textAX5.Height = 0.5;
                helixToolKitMain.Children.Add(textAX5);
                textAX6.Position = new Point3D(0, -4, 0);
                textAX6.TextDirection = new Vector3D(1, 0, 0);
                textAX6.UpDirection = new Vector3D(0, 1, 0);
                textAX6.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // The sixth value is the one AddPointBox turns into the opacity of a box.
                textAX6.Text = "No. of filtered designs : " + name[5] + " (designsy)"; //Data count
                textAX6.Height = 0.5;
                helixToolKitMain.Children.Add(textAX6);


            }

            else
            {
                // Any PanelCount other than 1 to 6 lands here, zero and negative values included.
                // This branch reads name[0] through name[5] before the loop, so name needs at
                // least six entries even then.
                textAX1.Position = new Point3D(10, 0, 0);
                textAX1.TextDirection = new Vector3D(1, 0, 0);
                textAX1.UpDirection = new Vector3D(0, 0, 1);
                textAX1.Text = "X axis : " + name[0];
                textAX1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX1.Height = 0.5;
                helixToolKitMain.Children.Add(textAX1);

                textAX2.Position = new Point3D(0, 10, 0);
                textAX2.TextDirection = new Vector3D(0, 1, 0);
                textAX2.UpDirection = new Vector3D(0, 0, 1);
                textAX2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX2.Text = "Y axis : " + name[1];
                textAX2.Height = 0.5;
                helixToolKitMain.Children.Add(textAX2);

                textAX3.Position = new Point3D(0, 0, 10);
                textAX3.TextDirection = new Vector3D(0, 0, 1);
                textAX3.UpDirection = new Vector3D(1, 0, 0);
                textAX3.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX3.Text = "Z axis : " + name[2];
                textAX3.Height = 0.5;
                helixToolKitMain.Children.Add(textAX3);

                // New Axis
                textAX4.Position = new Point3D(0, -2, 0);
                textAX4.TextDirection = new Vector3D(1, 0, 0);
                textAX4.UpDirection = new Vector3D(0, 1, 0);
                textAX4.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX4.Text = "Filter No.: " + name[3] + " "; //nsy4
                textAX4.Height = 0.5;
                helixToolKitMain.Children.Add(textAX4);

                textAX5.Position = new Point3D(0, -3, 0);
                textAX5.TextDirection = new Vector3D(1, 0, 0);
                textAX5.UpDirection = new Vector3D(0, 1, 0);
                textAX5.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX5.Text = "C2 : " + name[4] + " (mvsy)"; //mvsy
                textAX5.Height = 0.5;
                helixToolKitMain.Children.Add(textAX5);

                textAX6.Position = new Point3D(0, -4, 0);
                textAX6.TextDirection = new Vector3D(1, 0, 0);
                textAX6.UpDirection = new Vector3D(0, 1, 0);
                textAX6.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textAX6.Text = "No. of filtered designs : " + name[5] + " (designsy)"; //Data count
                textAX6.Height = 0.5;
                helixToolKitMain.Children.Add(textAX6);

                // Labels past the sixth continue the stack one unit apart. Position y = 1 - i
                // gives -5 for i = 6 and -6 for i = 7. The printed number is i + 1, so i = 6 shows
                // as "Axis 7". The loop runs only when PanelCount is 7 or more.
                for (int i = 6; i < PanelCount; i++)
                {
                    TextVisual3D newaxis = new TextVisual3D();
                    newaxis.Position = new Point3D(0, 1 - i, 0);
                    newaxis.TextDirection = new Vector3D(1, 0, 0);
                    newaxis.UpDirection = new Vector3D(0, 1, 0);
                    newaxis.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    newaxis.Text = "Axis " + (i + 1).ToString() + "(P None) " + " : " + name[i];
                    newaxis.Height = 0.5;
                    helixToolKitMain.Children.Add(newaxis);
                }
            }
        }
        //End of 3d  axis 

        //Container creation
        /// <param name="cage"></param>
        private void AddPointBox(List<double> cage)
        {
            // Draws one box for a single point whose values are in cage. Missing spatial
            // coordinates are set to 0, so one value puts the box on the X axis and two put it in
            // the XY plane.
            BoxVisual3D cagebox = new BoxVisual3D();
            // Default fill with alpha 150, equal red and blue and no green. It is used when cage
            // has at most four values; from five values on, the colour is computed from cage[4].
            SolidColorBrush colorcage = new SolidColorBrush(System.Windows.Media.Color.FromArgb(150, (byte)(180), 0, (byte)(180)));
            //
            int PanelCount = cage.Count();
            {
                // With one to three values the box has a fixed 0.3 edge and the default colour.
                if (PanelCount == 1)
                {
                    cagebox.Center = new Point3D(cage[0], 0, 0);
                    cagebox.Length = 0.3;
                    cagebox.Width = 0.3;
                    cagebox.Height = 0.3;
                    cagebox.Fill = colorcage;
                }

                else if (cage.Count() == 2)
                {
                    cagebox.Center = new Point3D(cage[0], cage[1], 0);
                    cagebox.Length = 0.3;
                    cagebox.Width = 0.3;
                    cagebox.Height = 0.3;
                    cagebox.Fill = colorcage;
                }

                else if (cage.Count() == 3)
                {
                    cagebox.Center = new Point3D(cage[0], cage[1], cage[2]);
                    cagebox.Length = 0.3;
                    cagebox.Width = 0.3;
                    cagebox.Height = 0.3;
                    cagebox.Fill = colorcage;
                }

                else if (cage.Count() == 4)
                {
                    cagebox.Center = new Point3D(cage[0], cage[1], cage[2]);
                    // With four values the box edge is cage[3] / 10, so 3 gives 0.3, the same as
                    // the fixed size used for fewer values, and 8 gives 0.8.
                    cagebox.Length = cage[3] / 10;
                    cagebox.Width = cage[3] / 10;
                    cagebox.Height = cage[3] / 10;
                    cagebox.Fill = colorcage;
                }

                else if (cage.Count() == 5)
                {
                    // With five values, cage[4] blends red into blue: red is 255 - 25.5·v and blue
                    // is 25.5·v. So v = 0 gives pure red, v = 10 pure blue, and v = 4 gives red
                    // 153 and blue 102. Values from 0 to 10 keep both channels within a byte.
                    cagebox.Center = new Point3D(cage[0], cage[1], cage[2]);
                    cagebox.Length = cage[3] / 10;
                    cagebox.Width = cage[3] / 10;
                    cagebox.Height = cage[3] / 10;
                    //mvsy

                    cagebox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, (byte)(255 - cage[4] * 25.5), 0, (byte)(cage[4] * 25.5)));
                }
                //mvsy binary, color code changes
                else if (cage.Count() == 6)
                {

                    cagebox.Center = new Point3D(cage[0], cage[1], cage[2]);
                    cagebox.Length = cage[3] / 10;
                    cagebox.Width = cage[3] / 10;
                    cagebox.Height = cage[3] / 10;
                    cagebox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, (byte)(255 - cage[4] * 25.5), 0, (byte)(cage[4] * 25.5)));
                    // The brush set last is the one the box is drawn with. Its alpha is 255 -
                    // 25.5·cage[5], so 0 gives an opaque box, 10 a fully transparent one, and 2
                    // gives alpha 204. The red and blue channels are the same as for five values.
                    cagebox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(255 - cage[5] * 25.5), (byte)(255 - cage[4] * 25.5), 0, (byte)(cage[4] * 25.5)));
                }
                else
                {
                    // Seven or more values also land here, and only the first six are read. An
                    // empty cage lands here too and throws on cage[0].
                    cagebox.Center = new Point3D(cage[0], cage[1], cage[2]);
                    cagebox.Length = cage[3] / 10;
                    cagebox.Width = cage[3] / 10;
                    cagebox.Height = cage[3] / 10;
                    cagebox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(200, (byte)(255 - cage[4] * 25.5), 0, (byte)(cage[4] * 25.5)));
                    cagebox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(255 - cage[5] * 25.5), (byte)(255 - cage[4] * 25.5), 0, (byte)(cage[4] * 25.5)));
                }
            }

            // The box is appended after all existing children, so it falls among the visuals that
            // TrimVisuals removes from the end.
            helixToolKitMain.Children.Add(cagebox);
        }
        //End of Box creation

        //Remove 3d value
        /// <param name="viewport"></param>
        /// <param name="labelCount"></param>
        private void TrimVisuals(HelixViewport3D viewport, int labelCount)
        {

            // Keeps the first 4 + labelCount children and removes the rest from the end. With
            // labelCount 3 and 10 children, indices 9, 8 and 7 are removed and 7 remain. Only
            // position decides what is kept, so visuals that must survive have to be added before
            // those to be trimmed. If there are already no more than 4 + labelCount children,
            // nothing is removed.
            for (int i = viewport.Children.Count() - 1; i > 3 + labelCount; i--)
            {

                viewport.Children.RemoveAt(i);
            }

        }

        //Remove box
        /// <param name="viewport"></param>
        private void RemoveBoxVisuals(HelixViewport3D viewport)
        {
            // The loop walks backwards so that each RemoveAt shifts only children that have
            // already been checked.
            for (int i = viewport.Children.Count() - 1; i >= 0; i--)
            {
                // The as-cast gives null for anything that is not a BoxVisual3D. Text labels and
                // other visuals therefore stay, while both point boxes and Pareto boxes are
                // removed.
                if (viewport.Children[i] as BoxVisual3D != null)
                {//Cast the target visual to BoxVisual3D.
                    viewport.Children.RemoveAt(i);
                }
            }
        }

        //Value of all data
        /// <param name="pareto"></param>
        /// <param name="points"></param>
        private void AddParetoBoxes(List<List<int>> pareto, List<List<double>> points)
        {
            // Draws one orange box at each point named in pareto, collecting the boxes first and
            // then adding them to the viewport.
            List<List<double>> paretoPoints = new List<List<double>>();

            for (int i = 0; i < pareto.Count; i++)
            {

                // Each pareto entry must have at least two items, and item [1] is used as an index
                // into points. The row added is the same list object that points holds.
                paretoPoints.Add(points[pareto[i][1]]);
            }
            List<BoxVisual3D> BOX = new List<BoxVisual3D>();
            // A single semi-transparent orange brush with alpha 100 is shared by every Pareto box.
            Brush cagecolor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 153, 0));
            // The branch depends only on the length of points[0], so points must not be empty even
            // when pareto is. Every selected row is also assumed to have at least that many
            // coordinates.
            if (points[0].Count() == 1)
            {
                foreach (List<double> C in paretoPoints)
                {
                    BoxVisual3D cagebox = new BoxVisual3D();
                    cagebox.Center = new Point3D(C[0], 0, 0);
                    cagebox.Fill = cagecolor;
                    // The 0.8 edge is larger than the 0.3 default point box, so a Pareto box
                    // centred on the same point encloses that point box.
                    cagebox.Length = 0.8;
                    cagebox.Width = 0.8;
                    cagebox.Height = 0.8;
                    BOX.Add(cagebox);
                }
            }
            else if (points[0].Count() == 2)
            {
                foreach (List<double> C in paretoPoints)
                {
                    BoxVisual3D cagebox = new BoxVisual3D();
                    cagebox.Center = new Point3D(C[0], C[1], 0);
                    cagebox.Fill = cagecolor;
                    cagebox.Length = 0.8;
                    cagebox.Width = 0.8;
                    cagebox.Height = 0.8;
                    BOX.Add(cagebox);
                }
            }
            else if (points[0].Count() == 3)
            {
                foreach (List<double> C in paretoPoints)
                {
                    BoxVisual3D cagebox = new BoxVisual3D();
                    cagebox.Center = new Point3D(C[0], C[1], C[2]);
                    cagebox.Fill = cagecolor;
                    cagebox.Length = 0.8;
                    cagebox.Width = 0.8;
                    cagebox.Height = 0.8;
                    BOX.Add(cagebox);
                }
            }
            else
            {
                // With four or more coordinates only the first three set the position; the extra
                // values do not change Pareto boxes as they do point boxes.
                foreach (List<double> C in paretoPoints)
                {
                    BoxVisual3D cagebox = new BoxVisual3D();
                    cagebox.Center = new Point3D(C[0], C[1], C[2]);
                    cagebox.Fill = cagecolor;
                    cagebox.Length = 0.8;
                    cagebox.Width = 0.8;
                    cagebox.Height = 0.8;
                    BOX.Add(cagebox);
                }
            }
            // Boxes are appended after all existing children, in the same order as the pareto
            // entries.
            foreach (BoxVisual3D b in BOX)
            {
                helixToolKitMain.Children.Add(b);
            }
        }
        #endregion
    }
}
