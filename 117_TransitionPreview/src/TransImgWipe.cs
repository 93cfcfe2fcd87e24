/*
 * Draws one frame of an image transition into org_b. Each method first paints next_b over the
 * whole canvas at m_ptCanvasSize. It then paints prev_b only over part of that canvas: inside a
 * clip region (MultiCircle, ZoomBoxes), outside an excluded region (the wipes and sweeps), or in
 * strips (the blinds). Calling a method again with a larger progress value moves that boundary,
 * which animates the change. ClockWipe, DoubleSweep and Turner share the nEndSpinScale_ statics,
 * and Whirler uses the nnEndSpinScale_ statics, to record the progress value at which each border
 * edge finished, so they expect values that rise from frame to frame. Every method returns true
 * after drawing, except that the two blinds return false on a negative size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace TransitionPreview
{
    /// <summary>
    /// Each method creates its own Graphics, Region and GraphicsPath on org_b and disposes them
    /// before returning; the only state this class keeps between calls is the public static
    /// counters it declares.
    /// </summary>
    public class TransImgWipe : TransImgEffector
    {
        public TransImgWipe(Point _ptCanvasSize) : base(_ptCanvasSize) { }
        /// <summary>
        /// Lays a grid of 20-pixel cells over the canvas and draws prev_b only inside one circle
        /// per cell, so next_b shows more as nCircle grows. Example: nCircle = 3 gives a 12 by 12
        /// circle at offset 4 inside each cell; nCircle = 9 gives size 0, and prev_b is no longer
        /// drawn.
        /// </summary>
        public bool MultiCircle(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
        {
            // Graphicsオブジェクトを作成する

            Graphics g = Graphics.FromImage(org_b);
            // next_b goes down first over the whole canvas, so wherever the clip below keeps
            // prev_b out, next_b is what remains visible.
            g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Regionオブジェクトを作成する
            Region rg = new Region();

            // Regionを空にする
            rg.MakeEmpty();

            // GraphicsPathオブジェクトを作成しオブジェクトを追加する
            GraphicsPath gp = new GraphicsPath();
            // Columns run to X/20 + 1 so a partial last column is still covered; for X = 630 that
            // is 32 columns reaching x = 639. Rows stop at Y/20, so for Y = 470 the 23 rows end at
            // y = 459.
            for (int iX = 0; iX < (m_ptCanvasSize.X / 20) + 1; iX++)
            {
                for (int iY = 0; iY < (m_ptCanvasSize.Y / 20); iY++)
                {
                    // Offset 1 + nCircle and side 18 − 2·nCircle leave a 1-pixel gap to the cell
                    // edge at nCircle = 0 and keep every circle centred at offset 10 in its cell
                    // as it shrinks.
                    gp.AddEllipse(new Rectangle((iX * 20) + 1 + nCircle, (iY * 20) + 1 + nCircle, 18 - (nCircle * 2), 18 - (nCircle * 2)));
                }
            }

            // RegionをGraphicsPathに変形する
            rg.Union(gp);

            // クリッピング領域を結合する
            g.SetClip(rg, CombineMode.Replace);

            // 前イメージ描画
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            // Disposing the path, region and Graphics releases their GDI+ handles each frame; the
            // drawn pixels stay in org_b.
            gp.Dispose();
            rg.Dispose();
            g.Dispose();
            return true;
        }
        /// <summary>
        /// Uses the same grid as MultiCircle but with squares, which fill the whole 20-pixel cell
        /// at nBox = 0, so prev_b starts by covering the gridded area completely. Each step of nBox
        /// trims one pixel from every side: nBox = 4 gives a 12 by 12 square at offset 4, and nBox
        /// = 10 gives size 0.
        /// </summary>
        public bool ZoomBoxes(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nBox)
        {
            // Graphicsオブジェクトを作成する
            Graphics g = Graphics.FromImage(org_b);
            g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Regionオブジェクトを作成する
            Region rg = new Region();

            // Regionを空にする
            rg.MakeEmpty();

            // GraphicsPathオブジェクトを作成しオブジェクトを追加する
            GraphicsPath gp = new GraphicsPath();
            for (int iX = 0; iX < (m_ptCanvasSize.X / 20) + 1; iX++)
            {
                for (int iY = 0; iY < (m_ptCanvasSize.Y / 20); iY++)
                {
                    // Offset nBox and side 20 − 2·nBox keep each square centred at offset 10 in
                    // its cell.
                    gp.AddRectangle(new Rectangle((iX * 20) + nBox, (iY * 20) + nBox, 20 - (nBox * 2), 20 - (nBox * 2)));
                }
            }

            // RegionをGraphicsPathに変形する
            rg.Union(gp);

            // クリッピング領域を結合する
            g.SetClip(rg, CombineMode.Replace);

            // 前イメージ描画
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            gp.Dispose();
            rg.Dispose();
            g.Dispose();
            return true;
        }
        /// <summary>
        /// Sweeps a wedge clockwise around the border, starting from the canvas centre at the top
        /// middle. The wedge is excluded from the clip, so next_b shows inside it and prev_b
        /// outside it. nCircle counts pixels travelled along the border, and the statics record the
        /// nCircle at which each edge finished so that the next edge can measure from zero.
        /// </summary>
        public bool ClockWipe(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
        {
            // Graphicsオブジェクトを作成する
            Graphics g = Graphics.FromImage(org_b);
            g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Regionオブジェクトを作成する
            Region rg = new Region();

            // Regionを空にする
            rg.MakeEmpty();

            // GraphicsPathオブジェクトを作成しオブジェクトを追加する
            GraphicsPath gp = new GraphicsPath();

            // Phase 1 sweeps the top edge to the right corner, and only while nEndSpinScale_4 is
            // still zero. After that, phase 2 measures nCircle minus nEndSpinScale_1, so the sweep
            // down the right edge starts at y = 0. For example, if phase 1 ended at 200, then
            // frame 250 draws down to y = 50.
            if ((m_ptCanvasSize.X / 2) + nCircle <= m_ptCanvasSize.X && nEndSpinScale_4 == 0)
            {
                // The figure runs from the centre to the top middle and then to a point on the top
                // edge; CloseFigure below joins it back to the centre, which makes a triangle. For
                // X = 640 and nCircle = 100 the edge point is (420, 0).
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) + nCircle, 0);
                // This is rewritten on every phase-1 frame, so it ends up holding the last phase-1
                // nCircle, which phase 2 subtracts.
                nEndSpinScale_1 = nCircle;
            }
            else if (nCircle - nEndSpinScale_1 <= m_ptCanvasSize.Y && nEndSpinScale_1 != 0)
            {
                // The right half of the top edge is now fully swept, and the leading point walks
                // down the line x = X.
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, nCircle - nEndSpinScale_1);
                // The enclosing branch already requires the delta to be ≤ Y, so _2 is recorded
                // only on a frame where the delta equals Y exactly; with a 480-high canvas that is
                // nCircle = _1 + 480.
                if (nCircle - nEndSpinScale_1 >= m_ptCanvasSize.Y)
                {
                    nEndSpinScale_2 = nCircle;
                }
            }
            else if (m_ptCanvasSize.X - (nCircle - nEndSpinScale_2) >= 0)
            {
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X - (nCircle - nEndSpinScale_2), m_ptCanvasSize.Y);
                // _3 is rewritten on every frame that falls within 20 px of the left corner, so it
                // ends as the last phase-3 nCircle, which phase 4 uses as its zero.
                if (m_ptCanvasSize.X - (nCircle - nEndSpinScale_2) <= 20)
                {
                    nEndSpinScale_3 = nCircle;
                }
            }
            else if (m_ptCanvasSize.Y - (nCircle - nEndSpinScale_3) >= 0)
            {
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
                gp.AddLine(0, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y - (nCircle - nEndSpinScale_3));
                // _4 is recorded when the point reaches the top-left corner. A nonzero _4 enables
                // phase 5, and it also fails the first test in ClockWipe, DoubleSweep and Turner,
                // so none of them enters phase 1 again while _4 stays set.
                if (m_ptCanvasSize.Y - (nCircle - nEndSpinScale_3) <= 0)
                {
                    nEndSpinScale_4 = nCircle;
                }
            }
            else if (nEndSpinScale_4 != 0)
            {
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
                gp.AddLine(0, m_ptCanvasSize.Y, 0, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, 0);
                if (nCircle - nEndSpinScale_4 <= m_ptCanvasSize.X / 2)
                {
                    gp.AddLine(0, 0, nCircle - nEndSpinScale_4, 0);
                }
                else
                {
                    gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
                }
            }

            // CloseFigure joins the last leading point back to the first point of the figure, the
            // canvas centre.
            gp.CloseFigure();

            rg.Union(gp);

            // ExcludeClip removes the swept area from the default clip, so prev_b is drawn
            // everywhere except where the wedge has passed.
            g.ExcludeClip(rg);


            // 前イメージ描画
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            gp.Dispose();
            rg.Dispose();
            g.Dispose();
            return true;
        }

		/// <summary>
		/// These progress markers are read and written by ClockWipe, DoubleSweep and Turner.
		/// Because they are static, they hold across calls and across instances. Nothing in this
		/// class sets them back to 0, so unless they are reset from outside, a second run through
		/// these effects starts from whatever values the previous run left.
		/// </summary>
		public static int nEndSpinScale_1 = 0;
		public static int nEndSpinScale_2 = 0;
		public static int nEndSpinScale_3 = 0;
		public static int nEndSpinScale_4 = 0;
		/// <summary>
		/// Runs two sweeps mirrored about the vertical centre line and anchored at the bottom
		/// middle. First both halves of the top edge open outward, then points descend both side
		/// edges together. It reads _4 but writes only _1 and _2, so its phase 1 depends on
		/// ClockWipe not having set _4.
		/// </summary>
		public bool DoubleSweep(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
		{
			// Graphicsオブジェクトを作成する
			Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

			// Regionオブジェクトを作成する
			Region rg = new Region();

			// Regionを空にする
			rg.MakeEmpty();

			// GraphicsPathオブジェクトを作成しオブジェクトを追加する
			GraphicsPath gp = new GraphicsPath();

			// Two edges open outward from the top centre at the same rate.
			if ((m_ptCanvasSize.X / 2) + nCircle <= m_ptCanvasSize.X && nEndSpinScale_4 == 0)
			{
				// There is no CloseFigure between the two halves, so they form one connected
				// outline through both top points; for X = 640 and nCircle = 100 those points are
				// (420, 0) and (220, 0).
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) + nCircle, 0);
				
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) - nCircle, 0);

				nEndSpinScale_1 = nCircle;
			}
			else if (nCircle - nEndSpinScale_1 <= m_ptCanvasSize.Y && nEndSpinScale_1 != 0)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, nCircle - nEndSpinScale_1);

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				// Both calls sit in one figure, so AddLine joins the previous end (X, 0) to this
				// start (0, 0) and carries the outline across the whole top edge.
				gp.AddLine(0, 0, 0, nCircle - nEndSpinScale_1);

				// As in ClockWipe, _2 is recorded only on a frame where the delta equals Y
				// exactly.
				if (nCircle - nEndSpinScale_1 >= m_ptCanvasSize.Y)
				{
					nEndSpinScale_2 = nCircle;
				}
			}
			else
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				gp.AddLine(0, 0, 0, m_ptCanvasSize.Y);
			}

			gp.CloseFigure();

			rg.Union(gp);

			g.ExcludeClip(rg);


			// 前イメージ描画
			g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			gp.Dispose();
			rg.Dispose();
			g.Dispose();
			return true;
		}

		/// <summary>
		/// Splits the canvas along a slanted line whose bottom end lies 160 px left of its top end.
		/// next_b shows left of the line and prev_b right of it. Raising nLoc moves the line left:
		/// for X = 640 and nLoc = 100 the top is at x = 540 and the bottom at x = 380, and at nLoc
		/// = X + 160 the left area lies entirely off the canvas.
		/// </summary>
		public bool Diagonal(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nLoc)
		{
            // Graphicsオブジェクトを作成する
            Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Regionオブジェクトを作成する
            Region rg = new Region();

            // Regionを空にする
            rg.MakeEmpty();

            // GraphicsPathオブジェクトを作成しオブジェクトを追加する
            GraphicsPath gp = new GraphicsPath();
			gp.AddLine(0, 0, m_ptCanvasSize.X - nLoc, 0);
			gp.AddLine(m_ptCanvasSize.X - nLoc, 0, m_ptCanvasSize.X - nLoc - 160, m_ptCanvasSize.Y);
			gp.AddLine(m_ptCanvasSize.X - nLoc - 160, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
			gp.CloseFigure();

            rg.Union(gp);

            g.ExcludeClip(rg);


            // 前イメージ描画
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
            gp.Dispose();
            rg.Dispose();
            g.Dispose();
            return true;
        }

		/// <summary>
		/// Two opposite wedges turn together from the centre. One starts at the top middle and
		/// moves right, and its mirror starts at the bottom middle and moves left. The swept area
		/// is excluded, so next_b shows there. Progress is kept in the nnEndSpinScale_ statics,
		/// apart from ClockWipe's.
		/// </summary>
		public bool Whirler(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
		{
			// Graphicsオブジェクトを作成する
			Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

			// Regionオブジェクトを作成する
			Region rg = new Region();

			// Regionを空にする
			rg.MakeEmpty();

			// GraphicsPathオブジェクトを作成しオブジェクトを追加する
			GraphicsPath gp = new GraphicsPath();

			// nnEndSpinScale_4 is only read in this class, so while it stays 0 the test nCircle ≤
			// X/2 alone decides phase 1.
			if ((m_ptCanvasSize.X / 2) + nCircle <= m_ptCanvasSize.X && nnEndSpinScale_4 == 0)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) + nCircle, 0);

                // This segment mirrors the top one through the centre; for X = 640 and nCircle =
                // 100 the two leading points are (420, 0) and (220, Y).
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, (m_ptCanvasSize.X / 2) - nCircle, m_ptCanvasSize.Y);
				// The last phase-1 nCircle ends up here and becomes phase 2's zero.
				nnEndSpinScale_1 = nCircle;
			}
			else if (nCircle - nnEndSpinScale_1 <= m_ptCanvasSize.Y && nnEndSpinScale_1 != 0)
			{
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);

                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
				// The right-edge point moves down and the left-edge point moves up by the same
				// delta, which keeps the two wedges point-symmetric about the centre.
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, nCircle - nnEndSpinScale_1);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
                gp.AddLine(0, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y - (nCircle - nnEndSpinScale_1));

                if (nCircle - nnEndSpinScale_1 >= m_ptCanvasSize.Y)
				{
					nnEndSpinScale_2 = nCircle;
				}
			}
			else if (m_ptCanvasSize.X - (nCircle - nnEndSpinScale_2) >= 0)
			{
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
                gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
                gp.AddLine(0, m_ptCanvasSize.Y, 0, 0);

                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				if (m_ptCanvasSize.X - (nCircle - nnEndSpinScale_2) <= m_ptCanvasSize.X / 2)
				{
					gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				}
				else
                {
                    gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X - (nCircle - nnEndSpinScale_2), m_ptCanvasSize.Y);
				}
                gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, 0);
				if (m_ptCanvasSize.X - (nCircle - nnEndSpinScale_2) <= m_ptCanvasSize.X / 2)
				{
					gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				}
				else
				{
					gp.AddLine(0, 0, nCircle - nnEndSpinScale_2, 0);
				}

                // This is rewritten on each frame within 20 px of the middle, so it ends at the
                // last such nCircle.
                if (m_ptCanvasSize.X / 2 - (nCircle - nnEndSpinScale_2) <= 20)
				{
					nnEndSpinScale_3 = nCircle;
				}
			}

			gp.CloseFigure();

			rg.Union(gp);

			g.ExcludeClip(rg);


			// 前イメージ描画
			g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			gp.Dispose();
			rg.Dispose();
			g.Dispose();
			return true;
		}

		/// <summary>
		/// Within this class only Whirler uses these progress markers, so a Whirler run leaves the
		/// markers of ClockWipe, DoubleSweep and Turner unchanged. Like those markers, they persist
		/// across calls and instances.
		/// </summary>
		public static int nnEndSpinScale_1 = 0;
		public static int nnEndSpinScale_2 = 0;
		public static int nnEndSpinScale_3 = 0;
		public static int nnEndSpinScale_4 = 0;

		/// <summary>
		/// Uses the same two-wedge shape and phases as Whirler, but stores progress in the
		/// nEndSpinScale_ statics shared with ClockWipe and DoubleSweep, and passes prev_b through
		/// Brightness before drawing it. Because it writes _1, _2 and _3, running it before
		/// ClockWipe changes where ClockWipe's later phases measure from.
		/// </summary>
		public bool Turner(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle, int nBrightness)
		{
			// Graphicsオブジェクトを作成する
			Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

			// Regionオブジェクトを作成する
			Region rg = new Region();

			// Regionを空にする
			rg.MakeEmpty();

			// GraphicsPathオブジェクトを作成しオブジェクトを追加する
			GraphicsPath gp = new GraphicsPath();

			if ((m_ptCanvasSize.X / 2) + nCircle <= m_ptCanvasSize.X && nEndSpinScale_4 == 0)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2,0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) + nCircle, 0);

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, (m_ptCanvasSize.X / 2) - nCircle, m_ptCanvasSize.Y);
				nEndSpinScale_1 = nCircle;
			}
			else if (nCircle - nEndSpinScale_1 <= m_ptCanvasSize.Y && nEndSpinScale_1 != 0)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
				
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, nCircle -nEndSpinScale_1);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
				gp.AddLine(0, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y - (nCircle - nEndSpinScale_1));
				
				if (nCircle -nEndSpinScale_1 >= m_ptCanvasSize.Y)
				{
					nEndSpinScale_2 = nCircle;
				}
			}
			else if (m_ptCanvasSize.X - (nCircle -nEndSpinScale_2) >= 0)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
				gp.AddLine(0, m_ptCanvasSize.Y, 0, 0);
				
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				if (m_ptCanvasSize.X - (nCircle - nEndSpinScale_2) <= m_ptCanvasSize.X / 2)
				{
					gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				}
				else
				{
					gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X - (nCircle - nEndSpinScale_2), m_ptCanvasSize.Y);
				}
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, 0);
				if (m_ptCanvasSize.X - (nCircle - nEndSpinScale_2) <= m_ptCanvasSize.X / 2)
				{
					gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				}
				else
				{
					gp.AddLine(0, 0, nCircle - nEndSpinScale_2, 0);
				}
				
				// The shared _3 is written using Whirler's threshold of 20 px from the middle, not
				// ClockWipe's threshold of 20 px from the left corner.
				if (m_ptCanvasSize.X / 2 - (nCircle - nEndSpinScale_2) <= 20)
				{
					nEndSpinScale_3 = nCircle;
				}
			}

			gp.CloseFigure();

			rg.Union(gp);

			g.ExcludeClip(rg);

			// Brightness is called on prev_b itself after the clip is set and before prev_b is
			// drawn, with nBrightness passed unchanged, so the drawn pixels reflect whatever that
			// call does to the bitmap passed in.
			Brightness(prev_b, nBrightness);


			// 前イメージ描画
			g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			gp.Dispose();
			rg.Dispose();
			g.Dispose();
			return true;
		}

		/// <summary>
		/// Two shapes grow from opposite corners, top-left and bottom-right, and their slanted
		/// edges sweep toward the vertical centre line. The covered area is excluded, so next_b
		/// appears there. No state is kept; the phase is chosen from nCircle alone.
		/// </summary>
		public bool Swish(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
		{
            // Graphicsオブジェクトを作成する
            Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

            // Regionオブジェクトを作成する
            Region rg = new Region();

            //Regionを空にする
            rg.MakeEmpty();

            // GraphicsPathオブジェクトを作成しオブジェクトを追加する
            GraphicsPath gp = new GraphicsPath();

			// In phase 1 (nCircle ≤ Y) each triangle has a fixed X/2 base on the top or bottom
			// edge and a side leg of length nCircle; for 640 x 480 and nCircle = 200 the left one
			// is (0, 0), (320, 0), (0, 200).
			if (nCircle <= m_ptCanvasSize.Y)
			{
				gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, 0, nCircle);
				gp.AddLine(0, nCircle, 0, 0);
				gp.CloseFigure();

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X, m_ptCanvasSize.Y - nCircle);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y - nCircle, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.CloseFigure();
			}
			else if(nCircle > m_ptCanvasSize.Y + (m_ptCanvasSize.X / 2))
			{
				gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
				gp.AddLine(0, m_ptCanvasSize.Y, 0, 0);
				gp.CloseFigure();

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.CloseFigure();
			}
			else
			{
				gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, nCircle - m_ptCanvasSize.Y, m_ptCanvasSize.Y);
				gp.AddLine(nCircle - m_ptCanvasSize.Y, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
				gp.AddLine(0, m_ptCanvasSize.Y, 0, 0);
				gp.CloseFigure();

				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X - (nCircle - m_ptCanvasSize.Y), 0);
				gp.AddLine(m_ptCanvasSize.X - (nCircle - m_ptCanvasSize.Y), 0, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
                gp.CloseFigure();
			}
			// In every phase the left and right figures touch at most along x = X/2, so the path's
			// default alternate fill has no overlap to cancel.
			rg.Union(gp);

            g.ExcludeClip(rg);


            // 前イメージ描画
            g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			gp.Dispose();
			rg.Dispose();
			g.Dispose();
			return true;
        }
		/// <summary>
		/// Eight triangular blades open from the centre. Each starts at a point on the border and
		/// extends along that edge by nCircle pixels, and their union is excluded, so next_b shows
		/// inside the blades. The four blades on the top and bottom edges are full once nCircle
		/// &gt; X/2; the four on the side edges are full once nCircle &gt; Y/2.
		/// </summary>
		public bool Propeller(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nCircle)
		{
			// Graphicsオブジェクトを作成する
			Graphics g = Graphics.FromImage(org_b);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);

			// Regionオブジェクトを作成する
			Region rg = new Region();

			// Regionを空にする
			rg.MakeEmpty();

			// GraphicsPathオブジェクトを作成しオブジェクトを追加する
			GraphicsPath gp = new GraphicsPath();


			// Each blade is its own figure, and CloseFigure returns it to the centre, so every
			// blade is a triangle. For X = 640 and nCircle = 100 the top-middle blade is the
			// centre, (320, 0) and (420, 0).
			if (nCircle <= m_ptCanvasSize.X / 2)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, (m_ptCanvasSize.X / 2) + nCircle, 0);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, (m_ptCanvasSize.X / 2) - nCircle, m_ptCanvasSize.Y);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X - nCircle, m_ptCanvasSize.Y);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, 0);
				gp.AddLine(0, 0, nCircle, 0);
				gp.CloseFigure();


				// The side blades grow only in this nested branch, so they appear partly open only
				// when nCircle is ≤ both Y/2 and X/2.
				if (nCircle <= m_ptCanvasSize.Y / 2)
				{
					gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
					gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, nCircle);
					gp.CloseFigure();


					gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
					gp.AddLine(0, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y - nCircle);
					gp.CloseFigure();


					gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y / 2);
					gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y / 2 + nCircle);
					gp.CloseFigure();


					gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y / 2);
					gp.AddLine(0, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y / 2 - nCircle);
					gp.CloseFigure();
				}

			}

			// This is a separate if rather than an else: with nCircle past X/2, the four top and
			// bottom blades are drawn at full length.
			if (nCircle > m_ptCanvasSize.X / 2)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, 0);
				gp.AddLine(m_ptCanvasSize.X / 2, 0, m_ptCanvasSize.X, 0);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y, m_ptCanvasSize.X / 2, m_ptCanvasSize.Y);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, 0);
				gp.AddLine(0, 0, m_ptCanvasSize.X / 2, 0);
				gp.CloseFigure();
			}

			// This is also separate, so on a landscape canvas with Y/2 < nCircle ≤ X/2 the full
			// side blades join the still-growing top and bottom blades. For 640 x 480 and nCircle
			// = 300 the side blades are full (300 > 240), while the top-middle blade reaches (620,
			// 0).
			if (nCircle > m_ptCanvasSize.Y / 2)
			{
				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, 0);
				gp.AddLine(m_ptCanvasSize.X, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y / 2);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y);
				gp.AddLine(0, m_ptCanvasSize.Y, 0, m_ptCanvasSize.Y / 2);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y / 2);
				gp.AddLine(m_ptCanvasSize.X, m_ptCanvasSize.Y / 2, m_ptCanvasSize.X, m_ptCanvasSize.Y);
				gp.CloseFigure();


				gp.AddLine(m_ptCanvasSize.X / 2, m_ptCanvasSize.Y / 2, 0, m_ptCanvasSize.Y / 2);
				gp.AddLine(0, m_ptCanvasSize.Y / 2, 0, 0);
				gp.CloseFigure();
			}
			rg.Union(gp);

			g.ExcludeClip(rg);


			// 前イメージ描画
			g.DrawImage(prev_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			gp.Dispose();
			rg.Dispose();
			g.Dispose();
			return true;
		}

		/// <summary>
		/// Draws prev_b as 20 vertical slats spaced 30 px apart over next_b. Each slat keeps its
		/// left edge and loses nBlindVerticalSize pixels on its right, so next_b shows through the
		/// widening gaps. A negative size returns false before anything is drawn, and at 30 each
		/// slat has zero width.
		/// </summary>
		public bool BlindVertical(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nBlindVerticalSize)
		{
			if (nBlindVerticalSize < 0)
			{
				return false;
			}
			Graphics g = Graphics.FromImage(org_b);
			// The calculator is given the canvas size and org_b's size and fills nX, nY, nW and nH
			// by reference; those values place the slats.
			System.Windows.Rect img = new System.Windows.Rect(0.0, 0.0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			var imgPosCalc = new TransImgPosCalculate((int)img.Width, (int)img.Height, org_b.Width, org_b.Height);
			int nX = 0;
			int nY = 0;
			int nW = 0;
			int nH = 0;
			imgPosCalc.GetImgPos(ref nX, ref nY, ref nW, ref nH);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			// Slat i starts at x = nX + 30i and is 30 − size pixels wide; for nX = 0 and size 10,
			// slat 2 spans x = 60 to 79. Together the 20 slats span 600 px from nX.
			for(int i = 0; i < 20; i++)
			{
				// The source and destination rectangles are equal in pixel units, so each slat
				// copies prev_b at 1:1 from the same position, unlike the scaled full-canvas draw
				// of next_b above.
				g.DrawImage(prev_b, new Rectangle(nX + (30 * i) , nY, 30 - nBlindVerticalSize, nH), (nX + (30 * i) ), nY, 30 - nBlindVerticalSize, nH, GraphicsUnit.Pixel);
			}
			g.Dispose();
			return true;
		}

		/// <summary>
		/// Horizontal counterpart of BlindVertical: 20 bands spaced 30 px apart starting at nY,
		/// each nW wide and 30 − size tall, shrinking from the bottom; a negative size returns
		/// false.
		/// </summary>
		public bool BlindHorizontal(Bitmap prev_b, Bitmap next_b, Bitmap org_b, int nBlindHorizontallSize)
		{

			if (nBlindHorizontallSize < 0)
			{
				return false;
			}
			Graphics g = Graphics.FromImage(org_b);
			System.Windows.Rect img = new System.Windows.Rect(0.0, 0.0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			var imgPosCalc = new TransImgPosCalculate((int)img.Width, (int)img.Height, org_b.Width, org_b.Height);
			int nX = 0;
			int nY = 0;
			int nW = 0;
			int nH = 0;
			imgPosCalc.GetImgPos(ref nX, ref nY, ref nW, ref nH);
			g.DrawImage(next_b, 0, 0, m_ptCanvasSize.X, m_ptCanvasSize.Y);
			for (int i = 0; i < 20; i++)
			{
				// For nY = 0 and size 12, band 3 spans y = 90 to 107; as in BlindVertical, its
				// source rectangle matches its destination.
				g.DrawImage(prev_b, new Rectangle(nX, nY + (30 * i), nW, 30 - nBlindHorizontallSize), nX, nY + (30 * i), nW, 30 - nBlindHorizontallSize, GraphicsUnit.Pixel);
			}
			g.Dispose();
			return true;
		}
	}
}
