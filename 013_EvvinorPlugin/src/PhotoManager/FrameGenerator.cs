/*
 * Lays out photo frames on a canvas of ActualWidth × ActualHeight, either as an even grid or as a
 * scattered arrangement that serves both the scatter and polaroid styles. The grid path chooses
 * the row and column count whose cell short/long side ratio comes closest to 0.85. The scattered
 * path sizes each frame from a base length that shrinks as images are added and asks GetRandomRect
 * for a position. ReOrdering then redraws frames until each overlaps a neighbour without covering
 * too much of it. GetRandomRect, CheckAreaOverLapCheck and GetNewPointXY share _prevRects and a
 * 10×10 occupancy grid in _chkArray, and MakeScatter2 clears both after each layout so none of it
 * carries into the next one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.PhotoManager
{
    public class FrameGenerator
    {
        /// <summary>
        /// The base frame length is ActualWidth divided by this value, so an 800 px wide canvas
        /// starts with a 200 px side.
        /// </summary>
        private double _divisionCount = 4.0d;
        /// <summary>
        /// Floor for shrinking: a length keeps dropping until one value falls below 80 and is then
        /// held, so with 10% steps it goes 100 → 90 → 81 → 72.9 and stays at 72.9.
        /// </summary>
        private double _minLength = 80.0d;
        /// <summary>
        /// Holds the rectangle chosen for each frame index in the layout being built. GetRandomRect
        /// reads the earlier entries to keep a new frame off their centres, and once the list holds
        /// one entry per image, entries are overwritten in place.
        /// </summary>
        private List<Rect> _prevRects = new List<Rect>();
        /// <summary>
        /// Per-cell counts on a 10×10 grid indexed [row, column], recording which cells already
        /// hold a frame's top-left corner; every count is reset to zero after each scatter layout.
        /// </summary>
        private int[,] _chkArray = new int[0x0A, 0x0A];
        /// <summary>
        /// Loop flag for GetRandomRect's retry loop; it is set on entry and cleared once a position
        /// is accepted.
        /// </summary>
        private bool _isCheckPosition = true;

        /// <summary>
        /// Canvas size behind every layout; set both properties before calling any Make method,
        /// because all positions and sizes are fractions of them.
        /// </summary>
        public double ActualWidth
        {
            get;
            set;
        }

        public double ActualHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Tries each row count t from 1 to imageCount with ceil(imageCount / t) columns and keeps
        /// the pair whose cell short/long side ratio is closest to 0.85. An exact square grid ends
        /// the search at once. For 6 images on 1200×800: t=1 gives 200×800 cells (0.25), t=2 gives
        /// 400×400 (1.0) and t=3 gives 600×267 (0.44), so 2 rows of 3 columns win. On a tie the
        /// smaller t is kept.
        /// </summary>
        public List<FrameInfo> MakeLatticeFrame(int imageCount)
        {
            double minSize = Math.Min(this.ActualWidth, this.ActualHeight);
            double maxSize = Math.Max(this.ActualWidth, this.ActualHeight);
            double targetRatio = 0.85;
            double bestRatio = double.NaN;
            int xFrameCount = 0;
            int yFrameCount = 0;
            int totalFrameCount = 1;

            // With zero images the loop never runs, both counts stay 0 and the method returns an
            // empty list.
            while (totalFrameCount <= imageCount)
            {
                if (imageCount == 1)
                {
                    xFrameCount = 1;
                    yFrameCount = 1;
                    break;
                }
                // yFrames is imageCount / totalFrameCount rounded up, so the grid can have more
                // cells than images: 5 images in 2 rows give 3 columns and 6 frames.
                int maxYCounted = imageCount / totalFrameCount;
                int minYCounted = imageCount % totalFrameCount;
                int yFrames = maxYCounted + ((minYCounted > 0) ? 1 : 0);
                // Only a perfect square count such as 4 or 9 passes this test, and it yields an
                // n×n grid.
                if ((yFrames == totalFrameCount) && ((yFrames * totalFrameCount) == imageCount))
                {
                    xFrameCount = totalFrameCount;
                    yFrameCount = yFrames;
                    break;
                }
                // Despite the names, newMaxSize is the cell width (columns divide ActualWidth) and
                // newMinSize is the cell height (rows divide ActualHeight).
                double newMaxSize = this.ActualWidth / ((double)yFrames);
                double newMinSize = this.ActualHeight / ((double)totalFrameCount);
                double shortSide = Math.Min(newMinSize, newMaxSize);
                double longSide = Math.Max(newMaxSize, newMinSize);
                double ratio = shortSide / longSide;
                // NaN marks the first candidate, which is always taken; a later one replaces it
                // only when it is strictly closer to the target.
                if (double.IsNaN(bestRatio) || (Math.Abs((double)(targetRatio - ratio)) < Math.Abs((double)(targetRatio - bestRatio))))
                {
                    bestRatio = ratio;
                    xFrameCount = totalFrameCount;
                    yFrameCount = yFrames;
                }
                totalFrameCount++;
            }
            // xFrameCount counts rows and yFrameCount counts columns, so the width is divided by
            // the columns and the height by the rows.
            double width = this.ActualWidth / ((double)yFrameCount);
            double height = this.ActualHeight / ((double)xFrameCount);
            List<FrameInfo> list = new List<FrameInfo>();
            for (int xFrameIndex = 0; xFrameIndex < xFrameCount; xFrameIndex++)
            {
                for (int yFrameIndex = 0; yFrameIndex < yFrameCount; yFrameIndex++)
                {
                    // Indexes run row by row: in a 2×3 grid the frame at row 1, column 2 gets
                    // index 1*3+2 = 5.
                    FrameInfo item = new FrameInfo
                    {
                        Index = (xFrameIndex * yFrameCount) + yFrameIndex,
                        LeftTop = new Point(yFrameIndex * width, xFrameIndex * height),
                        Width = width,
                        Height = height,
                        Angel = 0
                    };
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Scatter and polaroid layouts share MakeScatter2 and differ only in the IsPolaroid flag
        /// on each frame. existFrameCount only lowers the starting length, through
        /// GetStandardLength.
        /// </summary>
        public List<FrameInfo> MakeScatterFrame(int existFrameCount, List<BitmapSource> images)
        {
            double standardLength = this.GetStandardLength(existFrameCount);
            List<FrameInfo> res = MakeScatter2(existFrameCount, images, standardLength, false);
            return res;
        }

        /// <summary>
        /// Produces the same layout as MakeScatterFrame, with every frame marked IsPolaroid.
        /// </summary>
        public List<FrameInfo> MakePolaroidFrame(int existFrameCount, List<BitmapSource> images)
        {
            double standardLength = this.GetStandardLength(existFrameCount);
            List<FrameInfo> res = MakeScatter2(existFrameCount, images, standardLength, true);
            return res;
        }

        /// <summary>
        /// Builds one frame per image in order, lets ReOrdering move frames to control overlap, and
        /// then clears the shared position state. If an exception occurs while building, a message
        /// box shows it, and the frames built so far are still reordered and returned.
        /// </summary>
        private List<FrameInfo> MakeScatter2(int existFrameCount, List<BitmapSource> images, double standardLength, bool isPolaroid)
        {
            List<FrameInfo> frameInfos = new List<FrameInfo>();
            try
            {
                Random random = new Random();

                for (int idx = 0; idx < images.Count; idx++)
                {
                    int angle = 0;
                    double originalLength = standardLength;
                    double originalHeight = 0.0d;
                    double originalWidth = 0.0d;
                    // Despite its name, height holds the image's width-to-height ratio, which is
                    // at most 1 for portrait and square images.
                    double height = images[idx].Width / images[idx].Height;

                    // From the sixth image (idx 5) on, the base length shrinks by 10% per frame
                    // until a value below _minLength is reached, and that value is then held.
                    if (idx - 4 > 0)
                    {
                        double prevLength = standardLength;
                        standardLength -= standardLength * 0.1;
                        if (prevLength < _minLength)
                        {
                            standardLength = prevLength;
                        }
                    }

                    // The base length goes to the shorter side. With base 100 and ratio 0.5,
                    // originalHeight is 100 and originalWidth is 200. These feed FrameInfo.Width
                    // and Height respectively, so the frame is 100 wide and 200 tall.
                    if (height <= 1.0d)
                    {
                        originalHeight = standardLength;
                        originalWidth = standardLength / height;
                    }
                    else
                    {
                        originalHeight = standardLength * height;
                        originalWidth = standardLength;
                    }

                    // Frame width (held in originalHeight) is kept at least a fifth of the canvas
                    // width, and frame height (held in originalWidth) at least a fifth of the
                    // canvas height.
                    if (originalHeight < (ActualWidth / 5.0d))
                    {
                        originalHeight = ActualWidth / 5.0d;
                    }
                    if (originalWidth < (ActualHeight / 5.0d))
                    {
                        originalWidth = ActualHeight / 5.0d;
                    }
                    // From the 32nd image on, every frame gets a fixed sixth of the canvas in each
                    // direction, which overrides the sizes set above.
                    if (idx > 30)
                    {
                        originalHeight = ActualWidth / 6.0d;
                        originalWidth = ActualHeight / 6.0d;
                    }
                    // Passes the frame's width and then its height, matching GetRandomRect's
                    // RectWidth and RectHeight parameters.
                    Rect rect = this.GetRandomRect(images.Count, idx, originalHeight, originalWidth);

                    // Only layouts of more than 10 images are tilted here; Random.Next(-5, 5)
                    // yields -5 to 4.
                    if (images.Count > 10)
                    {
                        angle = random.Next(-5, 5);
                    }

                    FrameInfo item = new FrameInfo
                    {
                        Index = idx,
                        LeftTop = new Point(rect.X, rect.Y),
                        Width = originalHeight,
                        Height = originalWidth,
                        Angel = angle,
                        IsPolaroid = isPolaroid
                    };
                    frameInfos.Add(item);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + exception.StackTrace);
            }
            // ReOrdering depends on _prevRects and _chkArray as the placement loop left them, so
            // the clearing below must come after it.
            ReOrdering(frameInfos);

            for (int x = _prevRects.Count - 1; x >= 0; x--)
            {
                _prevRects.RemoveAt(x);
            }

            for (int i = 0; i < 0x0A; ++i)
            {
                for (int j = 0; j < 0x0A; j++)
                {
                    this._chkArray[i, j] = 0;
                }
            }
            return frameInfos;
        }

        /// <summary>
        ///  다보여지도록 배치 하는 함수
        /// </summary>
        /// <param name="RectHeight">이미지 자체의  Height값 (이미지 사이 가로 세로 간격 기준으로만 계산되고 있음 회전된 상태는 고려되지 않고 있어서 사진끼리 겹치게 되는경우도 있음)</param>
        private Rect GetRandomRect(int imagesCount, int index, double RectWidth, double RectHeight)
        {
            // Chooses a top-left corner for a frame of the given size. Frame 0 goes in column 1,
            // rows 3–6 of a 10×10 grid, or with 11 or more images in the middle half of the
            // canvas, and returns at once. With up to 10 images, frames 1–10 sit near the grid
            // diagonal. With more, frames 1–4, 5–10 and later ones spread over 2×2, 3×2 and 4×3
            // regions of the free space. Only layouts of up to 10 images are checked and redrawn.
            Rect newRect = new Rect();
            Random random = new Random();
            newRect.Width = RectWidth;
            newRect.Height = RectHeight;

            this._isCheckPosition = true;

            // chk counts in-bounds draws that were rejected; chk2 counts earlier frames whose
            // centre lies outside the new rectangle.
            int chk = 0;
            int chk2 = 0;
            int xPoint = 0;
            int yPoint = 0;
            bool isAreaOverlapChk = false;

            while (this._isCheckPosition)
            {
                chk2 = 0;
                this._isCheckPosition = false;
                if (index == 0)
                {
                    if (imagesCount < 0x0B)
                    {
                        yPoint = random.Next(3, 7);
                        xPoint = 1;
                        newRect.X = random.Next((int)((this.ActualWidth / 10.0d) * xPoint), (int)((this.ActualWidth / 10.0d) * (xPoint + 1)));
                        newRect.Y = random.Next((int)((this.ActualHeight / 10.0d) * yPoint), (int)((this.ActualHeight / 10.0d) * (yPoint + 1)));

                        // Registers frame 0's cell so that later frames see it as taken, then
                        // stores the rectangle at slot 0, overwriting the slot when ReOrdering
                        // asks again.
                        this.CheckAreaOverLapCheck(newRect);

                        if (this._prevRects.Count == imagesCount)
                        {
                            this._prevRects.RemoveAt(index);
                            this._prevRects.Insert(index, newRect);
                        }
                        else
                        {
                            this._prevRects.Add(newRect);
                        }
                    }
                    else
                    {
                        // With 11 or more images, the first frame gets a random offset of up to
                        // half the free space plus a quarter of it, which places it in the middle
                        // half.
                        newRect.X = random.Next((int)((this.ActualWidth - newRect.Width) / 2.0d)) + ((this.ActualWidth - newRect.Width) / 4.0d);
                        newRect.Y = random.Next((int)((this.ActualHeight - newRect.Height) / 2.0d)) + ((this.ActualHeight - newRect.Height) / 4.0d);
                    }
                    return newRect;
                }
                if (index < 5)
                {
                    // Slots 0–3 map onto a 2×2 region of free space: slot % 2 picks the column and
                    // slot / 2 the row, so index 4 (slot 3) lands lower right.
                    int slot = (index - 1) % 4;
                    int rangeX = (int)((this.ActualWidth - newRect.Width) / 2.0d);
                    // When the frame is larger than the canvas the range becomes 1, so the modulo
                    // below yields an offset of 0.
                    if (rangeX < 0)
                    {
                        rangeX = 1;
                    }
                    int rangeY = (int)((this.ActualHeight - newRect.Height) / 2.0d);
                    if (rangeY < 0)
                    {
                        rangeY = 1;
                    }
                    if (imagesCount < 0x0B)
                    {
                        // With up to 10 images, frame n is drawn inside grid cell column n, row n,
                        // where each cell is a tenth of the canvas.
                        newRect.X = random.Next((int)((this.ActualWidth / 10.0d) * index), (int)((this.ActualWidth / 10.0d) * (index + 1)));
                        newRect.Y = random.Next((int)((this.ActualHeight / 10.0d) * index), (int)((this.ActualHeight / 10.0d) * (index + 1)));
                    }
                    else
                    {
                        newRect.X = (random.Next() % rangeX) + ((this.ActualWidth - newRect.Width) / 2.0d) * (slot % 2);
                        newRect.Y = (random.Next() % rangeY) + ((this.ActualHeight - newRect.Height) / 2.0d) * (slot / 2);
                    }
                }
                else if (index < 11)
                {
                    // Frames 5–10 use a 3×2 region of free space; slot % 3 picks the column and
                    // slot / 3 the row.
                    int slot = (index - 5) % 6;
                    int rangeX = (int)((this.ActualWidth - newRect.Width) / 3.0d);
                    if (rangeX < 0)
                    {
                        rangeX = 1;
                    }
                    int rangeY = (int)((this.ActualHeight - newRect.Height) / 2.0d);
                    if (rangeY < 0)
                    {
                        rangeY = 1;
                    }
                    if (imagesCount < 0x0B)
                    {
                        int column = index;
                        int row = index;
                        // Frames 8 and 9 leave the diagonal: frame 8 goes to row 7, column 2 or 3,
                        // and frame 9 to column 6, row 3 or 4.
                        if (index == 8)
                        {
                            column = random.Next(2, 4);
                            row = 7;
                        }
                        if (index == 9)
                        {
                            column = 6;
                            row = random.Next(3, 5);
                        }
                        newRect.X = random.Next((int)((this.ActualWidth / 10.0d) * column), (int)((this.ActualWidth / 10.0d) * (column + 1)));
                        newRect.Y = random.Next((int)((this.ActualHeight / 10.0d) * row), (int)((this.ActualHeight / 10.0d) * (row + 1)));
                    }
                    else
                    {
                        newRect.X = (random.Next() % rangeX) + ((this.ActualWidth - newRect.Width) / 3.0d) * (slot % 3);
                        newRect.Y = (random.Next() % rangeY) + ((this.ActualHeight - newRect.Height) / 2.0d) * (slot / 3);
                    }
                }
                else
                {
                    // From frame 11 on, slots cycle through a 4×3 region every 12 frames, so
                    // frames 11 and 23 draw from the same region.
                    int slot = (index - 0x0B) % 12;
                    int rangeX = (int)((this.ActualWidth - newRect.Width) / 4.0d);
                    if (rangeX < 0)
                    {
                        rangeX = 1;
                    }
                    int rangeY = (int)((this.ActualHeight - newRect.Height) / 3.0d);
                    if (rangeY < 0)
                    {
                        rangeY = 1;
                    }
                    newRect.X = (random.Next() % rangeX) + ((this.ActualWidth - newRect.Width) / 4.0d) * (slot % 4);
                    newRect.Y = (random.Next() % rangeY) + ((this.ActualHeight - newRect.Height) / 3.0d) * (slot / 4);
                }
                // With 11 or more images the flag stays false, so the first draw is returned
                // unchecked.
                if (imagesCount < 0x0B)
                {
                    // Reads _prevRects[0..index-1], so every earlier frame of this layout must
                    // already be placed.
                    for (int i = 0; i < index; i++)
                    {
                        // Counts earlier frames whose centre does not fall inside the new
                        // rectangle, edges included; chk2 equal to index means no earlier centre
                        // is covered.
                        if (!((((_prevRects[i].X + (_prevRects[i].Width / 2.0d) <= (newRect.X + newRect.Width)) && (_prevRects[i].X + (_prevRects[i].Width / 2.0d) >= newRect.X)) && (_prevRects[i].Y + (_prevRects[i].Height / 2.0d) <= (newRect.Y + newRect.Height))) && (_prevRects[i].Y + (_prevRects[i].Height / 2.0d) >= newRect.Y)))
                        {
                            chk2++;
                        }
                    }
                    // The corner must lie strictly within 10–80% of the width and 10–90% of the
                    // height; otherwise the position is drawn again without counting toward chk.
                    if (((((this.ActualWidth * 0.8) > newRect.X) && (newRect.X > (this.ActualWidth * 0.1))) && ((this.ActualHeight * 0.9) > newRect.Y)) && (newRect.Y > (this.ActualHeight * 0.1)))
                    {
                        if (chk2 == index)
                        {
                            // If the corner's cell already held a corner, or is row 7, column 7,
                            // the frame is moved into a cell handed out by GetNewPointXY.
                            isAreaOverlapChk = this.CheckAreaOverLapCheck(newRect);
                            if (isAreaOverlapChk)
                            {
                                this.GetNewPointXY(out yPoint, out xPoint);
                                // If the cell is already taken, the frame jumps to a free odd grid
                                // cell, inset 50 px horizontally and 25 px at the bottom. In a cell
                                // too small for the insets, the two bounds are taken in order.
                                newRect.X = NextInRange(random, (int)(((this.ActualWidth / 10.0d) * xPoint) + 50.0d), (int)(((this.ActualWidth / 10.0d) * (xPoint + 1)) - 50.0d));
                                newRect.Y = NextInRange(random, (int)((this.ActualHeight / 10.0d) * yPoint), (int)(((this.ActualHeight / 10.0d) * (yPoint + 1)) - 25.0d));
                            }
                            // During ReOrdering, _prevRects already has one entry per image, so
                            // the slot is overwritten instead of appended.
                            if (this._prevRects.Count == imagesCount)
                            {
                                this._prevRects.RemoveAt(index);
                                this._prevRects.Insert(index, newRect);
                            }
                            else
                            {
                                this._prevRects.Add(newRect);
                            }
                            this._isCheckPosition = false;
                            chk2 = 0;
                            chk = 0;
                        }
                        else
                        {
                            // A draw that covers an earlier centre is drawn again.
                            chk++;
                            this._isCheckPosition = true;
                            chk2 = 0;
                        }
                        // After the fourth such rejection the current draw is accepted anyway,
                        // with the same cell check and storage as a normal acceptance.
                        if ((chk > 3) && this._isCheckPosition)
                        {
                            isAreaOverlapChk = this.CheckAreaOverLapCheck(newRect);

                            if (isAreaOverlapChk)
                            {
                                this.GetNewPointXY(out yPoint, out xPoint);
                                newRect.X = NextInRange(random, (int)(((this.ActualWidth / 10.0d) * xPoint) + 50.0d), (int)(((this.ActualWidth / 10.0d) * (xPoint + 1)) - 50.0d));
                                newRect.Y = NextInRange(random, (int)((this.ActualHeight / 10.0d) * yPoint), (int)(((this.ActualHeight / 10.0d) * (yPoint + 1)) - 25.0d));
                            }
                            
                            if (this._prevRects.Count == imagesCount)
                            {
                                this._prevRects.RemoveAt(index);
                                this._prevRects.Insert(index, newRect);
                            }
                            else
                            {
                                this._prevRects.Add(newRect);
                            }

                            this._isCheckPosition = false;
                            chk = 0;
                        }
                    }
                    else
                    {
                        this._isCheckPosition = true;
                        chk2 = 0;
                    }
                }
            }
            return newRect;
        }

        /// <summary>
        /// Random.Next(min, max) throws when min exceeds max, so the two bounds are sorted first.
        /// The upper bound stays exclusive, and equal bounds return that value.
        /// </summary>
        private static int NextInRange(Random random, int first, int second)
        {
            return random.Next(Math.Min(first, second), Math.Max(first, second));
        }

        private void GetNewPositonRect(Rect TempRect)
        {
            Random random = new Random();
            int xPoint = 0;
            int yPoint = 0;
            this.GetNewPointXY(out yPoint, out xPoint);
            TempRect.X = random.Next((int)(((this.ActualWidth / 10.0d) * xPoint) + 50.0d), (int)(((this.ActualWidth / 10.0d) * (xPoint + 1)) - 50.0d));
            TempRect.Y = random.Next((int)((this.ActualHeight / 10.0d) * yPoint), (int)(((this.ActualHeight / 10.0d) * (yPoint + 1)) - 25.0d));
        }

        /// <summary>
        /// Finds the cell whose open interval strictly contains the rectangle's top-left corner,
        /// adds one to its count and returns true when the cell was already used or is row 7,
        /// column 7; in that case the count is set back to 1. A corner on a cell border or outside
        /// the canvas matches no cell and returns false.
        /// </summary>
        private bool CheckAreaOverLapCheck(Rect TempRect)
        {
            bool isAreaOverlapChk = false;
            for (int i = 0; i < 0x0A; i++)
            {
                for (int j = 0; j < 0x0A; j++)
                {
                    if ((((this.ActualWidth / 10.0d) * j) < TempRect.X) && (TempRect.X < ((this.ActualWidth / 10.0d) * (j + 1))))
                    {
                        if ((((this.ActualHeight / 10.0d) * i) < TempRect.Y) && (TempRect.Y < ((this.ActualHeight / 10.0d) * (i + 1))))
                        {
                            this._chkArray[i, j]++;
                            if (((this._chkArray[i, j] > 1) || ((i == 7) && (j == 7))))
                            {
                                this._chkArray[i, j] = 1;
                                isAreaOverlapChk = true;
                            }
                            // Setting i to 100 before break ends both loops after the first match.
                            i = 100;
                            break;
                        }
                    }
                }
            }
            return isAreaOverlapChk;
        }

        /// <summary>
        /// Hands out the first unused cell among odd rows and columns 1, 3, 5 and 7, scanning row
        /// by row, and marks it used. Three cells in column 7 are redirected: row 1 to row 5,
        /// column 3; row 3 to row 1, column 1; row 7 to row 7, column 1. The mark still goes on the
        /// scanned cell.
        /// </summary>
        private void GetNewPointXY(out int YPoint, out int Xpoint)
        {
            int newX = 0;
            int newY = 0;
            Random random = new Random();
            for (int i = 1; i < 8; i += 2)
            {
                for (int j = 1; j < 8; j += 2)
                {
                    if (this._chkArray[i, j] == 0)
                    {
                        this._chkArray[i, j]++;
                        if ((i == 1) && (j == 7))
                        {
                            newY = 5;
                            newX = 3;
                        }
                        else if ((i == 7) && (j == 7))
                        {
                            newY = 7;
                            newX = 1;
                        }
                        else if ((i == 3) && (j == 7))
                        {
                            newY = 1;
                            newX = 1;
                        }
                        else
                        {
                            newY = i;
                            newX = j;
                        }
                        i = 100;
                        break;
                    }
                }
            }
            // No odd cell yields row 0 and column 0, so two zeros mean all 16 cells were taken; a
            // random column 1–5 and row 1–7 is used instead.
            if ((newX == 0) && (newY == 0))
            {
                newX = random.Next(1, 6);
                newY = random.Next(1, 8);
            }
            YPoint = newY;
            Xpoint = newX;
        }

        /// <summary>
        /// Visits frames from index 1 on and redraws a frame while it overlaps no neighbour, or
        /// overlaps one by more than threshold percent as measured by GetIntersectsRate. The
        /// threshold starts at 50, and every sixth attempt on the same frame raises it by one, so
        /// the loop gets easier to satisfy.
        /// </summary>
        private void ReOrdering(List<FrameInfo> frameInfos)
        {
            int maxRate = 0;
            int overlapCount = 0;
            int threshold = 50;
            int startIndex = 0;
            int endIndex = 0;
            int retryCount = 0;
            int i;

            // Frame 0 is never moved here, and a single frame skips the loop entirely.
            for (i = 1; i < frameInfos.Count; i++)
            {
                threshold = 50;
                maxRate = 0;
                overlapCount = 0;
                retryCount = 0;
                if (i > 20)
                {
                    startIndex = i - 20;
                }
                else
                {
                    startIndex = 0;
                }
                // Neighbours run from max(0, i-20) up to i-1. For i below 5, the window instead
                // covers the first 10 frames, or all of them if there are fewer, so early frames
                // are also compared with later ones. With 8 frames, i=2 is checked against frames
                // 0–7 except itself, and i=6 against frames 0–5.
                endIndex = i >= 5 ? i : ((frameInfos.Count >= 10) ? 10 : frameInfos.Count);

                do
                {
                    maxRate = 0;
                    overlapCount = 0;
                    for (int j = startIndex; j < endIndex; j++)
                    {
                        if (j != i)
                        {
                            int rate = this.GetIntersectsRate(i, j, frameInfos);
                            if (rate > 0)
                            {
                                overlapCount++;
                                if (maxRate < rate)
                                {
                                    maxRate = rate;
                                }
                            }
                        }
                    }

                    // A frame that overlaps nothing is also redrawn, so every frame ends up
                    // overlapping at least one neighbour.
                    if ((overlapCount == 0) || (maxRate > threshold))
                    {
                        FrameInfo temp = frameInfos[i];
                        Rect newRect = this.GetRandomRect(frameInfos.Count, i, temp.Width, temp.Height);
                        if (_prevRects.Count == frameInfos.Count)
                        {
                            _prevRects.RemoveAt(i);
                            _prevRects.Insert(i, newRect);
                        }
                        else
                        {
                            _prevRects.Add(newRect);
                        }

                        // With at most 10 frames, every redrawn frame is tilted to -5, although
                        // MakeScatter2 gave them angle 0.
                        if (frameInfos.Count < 11)
                        {
                            temp.Angel = -5;
                        }

                        temp.LeftTop = newRect.TopLeft;
                        frameInfos.RemoveAt(i);
                        frameInfos.Insert(i, temp);
                    }
                    // The loop test uses counts measured before the redraw, so a moved frame is
                    // always measured again on the next pass.
                    retryCount++;
                    if (retryCount > 5)
                    {
                        threshold++;
                        retryCount = 0;
                    }
                }
                while ((overlapCount == 0) || (maxRate > threshold));
            }
        }

        /// <summary>
        /// Returns the overlap as an integer percent. The horizontal overlap is taken as a fraction
        /// of the width of the frame whose left edge lies further right (the first frame on equal
        /// x), and the vertical overlap as a fraction of the height of the lower-starting frame.
        /// Each fraction is capped at 1, and the two are multiplied. Separated frames and frames
        /// that only share an edge give 0. For A at (0,0) and B at (60,70), both 100×100, the
        /// overlap is 40/100 across times 30/100 down, which gives 12.
        /// </summary>
        private int GetIntersectsRate(int child1, int child2, List<FrameInfo> frameInfos)
        {
            FrameInfo[] fInfos = new FrameInfo[] { frameInfos[child1], frameInfos[child2] };
            double x = fInfos[1].LeftTop.X - fInfos[0].LeftTop.X;
            float widthRate;
            float heightRate;

            if (fInfos[0].LeftTop.X < fInfos[1].LeftTop.X)
            {
                x = fInfos[1].LeftTop.X - (fInfos[0].LeftTop.X + fInfos[0].Width);

                if (x > 0.0d)
                {
                    return 0;
                }
                if ((fInfos[1].Width + x) < 0.0d)
                {
                    widthRate = 1f;
                }
                else
                {
                    widthRate = (float)(1.0d - ((fInfos[1].Width + x) / fInfos[1].Width));
                }
            }
            else
            {
                x = fInfos[0].LeftTop.X - (fInfos[1].LeftTop.X + fInfos[1].Width);
                if (x > 0.0d)
                {
                    return 0;
                }
                if ((fInfos[0].Width + x) < 0.0d)
                {
                    widthRate = 1f;
                }
                else
                {
                    widthRate = (float)(1.0d - ((fInfos[0].Width + x) / fInfos[0].Width));
                }
            }
            double y = fInfos[0].LeftTop.Y - fInfos[1].LeftTop.Y;

            if (fInfos[0].LeftTop.Y < fInfos[1].LeftTop.Y)
            {
                y = fInfos[1].LeftTop.Y - (fInfos[0].LeftTop.Y + fInfos[0].Height);
                if (y > 0.0d)
                {
                    return 0;
                }
                if ((fInfos[1].Height + y) < 0.0d)
                {
                    heightRate = 1f;
                }
                else
                {
                    heightRate = (float)(1.0d - ((fInfos[1].Height + y) / fInfos[1].Height));
                }
            }
            else
            {
                y = fInfos[0].LeftTop.Y - (fInfos[1].LeftTop.Y + fInfos[1].Height);

                if (y > 0.0d)
                {
                    return 0;
                }
                if ((fInfos[0].Height + y) < 0.0d)
                {
                    heightRate = 1f;
                }
                else
                {
                    heightRate = (float)(1.0d - ((fInfos[0].Height + y) / fInfos[0].Height));
                }
            }

            return (int)((widthRate * heightRate) * 100.0f);
        }

        private List<FrameInfo> MakeScatter(int existFrameCount, List<BitmapSource> images, double standardLength, bool isPolaroid)
        {
            List<FrameInfo> frameInfos = new List<FrameInfo>();

            try
            {
                Random random = new Random();

                int imageCount = existFrameCount + images.Count;

                int frameSplittedCount = 1;

                if (imageCount <= 4)
                {
                    frameSplittedCount = 3;
                }
                else if (imageCount <= 15 && imageCount > 4)
                {
                    frameSplittedCount = 4;
                }
                else if (imageCount <= 25 && imageCount > 15)
                {
                    frameSplittedCount = 7;
                }
                else
                {
                    frameSplittedCount = 20;
                }

                
                for (int i = 0; i < images.Count; i++)
                {
                    int leftTopX = 0;
                    int leftTopY = 0;
                    
                    leftTopX = random.Next((int)ActualWidth / frameSplittedCount, (int)ActualWidth / frameSplittedCount * (frameSplittedCount - 1));
                    leftTopY = random.Next((int)ActualHeight / frameSplittedCount, (int)ActualHeight / frameSplittedCount * (frameSplittedCount - 1));

                    double ratio = images[i].Width / images[i].Height;
                    double width = 0;
                    double height = 0;

                    if (i - 4 > 0)
                    {
                        double prevStandardLength = standardLength;
                        standardLength -= standardLength * 0.05;
                        if (prevStandardLength < this._minLength)
                        {
                            standardLength = prevStandardLength;
                        }
                    }

                    if (ratio <= 1)
                    {
                        width = standardLength;
                        height = standardLength / ratio;
                    }
                    else
                    {
                        width = standardLength * ratio;
                        height = standardLength;
                    }

                    int angle = random.Next(-5, 5);

                    double leftTopXPos = leftTopX - (width / 2);
                    double leftTopYPos = leftTopY - (height / 2);

                    FrameInfo item = new FrameInfo()
                    {
                        Index = i,
                        LeftTop = new Point(leftTopXPos, leftTopYPos),
                        Width = width,
                        Height = height,
                        Angel = angle,
                        IsPolaroid = isPolaroid
                    };

                    frameInfos.Add(item);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + e.StackTrace);
            }

            return frameInfos;
        }

        /// <summary>
        /// Starts at a quarter of the canvas width and shrinks it by 5% for each existing frame
        /// from the fifth on, stopping once a value below _minLength appears. With ActualWidth 800
        /// and 6 existing frames the length goes 200, then 190, then 180.5.
        /// </summary>
        private double GetStandardLength(int existFrameCount)
        {
            double standardLength = this.ActualWidth / _divisionCount;

            for (int i = 1; i <= existFrameCount; i++)
            {
                if (i - 4 > 0)
                {
                    double prevStandardLength = standardLength;
                    standardLength -= standardLength * 0.05;
                    if (prevStandardLength < this._minLength)
                    {
                        standardLength = prevStandardLength;
                    }
                }
            }

            return standardLength;
        }
    }
}
