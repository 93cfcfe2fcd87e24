/*
 * Lets the user pick one of twenty decorative frames from a thumbnail list and builds that frame
 * around the image being edited. The constructor fills FrameMenu.thumbList so that a thumbnail's
 * list position equals its frame number, with position 0 meaning no frame, and then wires the
 * selection, value, decorate and OK/Cancel handlers. Selecting or decorating calls LoadFrame,
 * which clears the previous frame and reads eight border pieces and their anchor points from the
 * chosen resource set. It then sizes the frame canvas around the detail canvas and adds the pieces
 * to it. OK records an undo step and keeps the result, while Cancel hides the frame and reverts
 * the image; every handler works through the parent, which must be a ModifyMenuView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using CalleVex.Widget.ImageEditor.Thumbnail;
using CalleVex.Widget.ImageEditor.Helper;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// EffectFrameView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EffectFrameView : Grid, IApplyCancel
    {
        #region variables
        /// <summary>
        /// Thumbnail position, and frame number, that stands for no frame; LoadFrame treats it, and
        /// any negative number, by storing -1 as the frame number.
        /// </summary>
        public readonly int NOFRAMENUMBER = 0;
        /// <summary>
        /// One-shot suppression flag: while it is false, the next SelectionChanged is swallowed and
        /// the flag is set back to true, so a change the code makes to the list does not load a
        /// frame.
        /// </summary>
        public bool bRaiseEvent = true;

        #endregion
        #region Constructor

        /// <summary>
        /// EffectView
        /// </summary>
        public EffectFrameView()
        {
            this.InitializeComponent();

            // Slot 0 holds the no-frame picture and slots 1 to 20 hold the frame thumbnails, so
            // each slot index is the frame number LoadFrame later receives.
            ThumbnailData[] thdata = new ThumbnailData[21];   //개별 Frame을 보여주기 위한 변수.

            // Ten placeholders follow the eleven thumbnails MenuOneItemView inserts; the loop
            // further down overwrites all 21.
            for (int i = 0; i < 10; i++)    //thumblist의 초기화.
            {
                ThumbnailData tdfake = new ThumbnailData();
                FrameMenu.thumbList.Items.Add(tdfake);
            }

            // Each slot needs its own ThumbnailData before its ImageSource can be set below.
            for (int i=0; i< thdata.Length;i++)
            {
                thdata[i] = new ThumbnailData();
            }


            //Create the image sources.
            System.Windows.Media.Imaging.BitmapSource bitmapsourse;

            //No Frame


            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.NoFrame.noframe);

            // Freezing makes the converted bitmap read-only, which lets WPF skip change tracking
            // and share it across threads; every thumbnail below is frozen the same way.
            bitmapsourse.Freeze();
            thdata[0].ImageSource = bitmapsourse;

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame01.frame1_thumb);
            bitmapsourse.Freeze();
            thdata[1].ImageSource = bitmapsourse;

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame02.frame2_thumb);
            bitmapsourse.Freeze();
            thdata[2].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame03.frame3_thumb);
            bitmapsourse.Freeze();
            thdata[3].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame04.frame4_thumb);
            bitmapsourse.Freeze();
            thdata[4].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame05.frame5_thumb);
            bitmapsourse.Freeze();
            thdata[5].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame06.frame6_thumb);
            bitmapsourse.Freeze();
            thdata[6].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame07.frame7_thumb);
            bitmapsourse.Freeze();
            thdata[7].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame08.frame8_thumb);
            bitmapsourse.Freeze();
            thdata[8].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame09.frame9_thumb);
            bitmapsourse.Freeze();
            thdata[9].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame10.frame10_thumb);
            bitmapsourse.Freeze();
            thdata[10].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame11.frame11_thumb);
            bitmapsourse.Freeze();
            thdata[11].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame12.frame12_thumb);
            bitmapsourse.Freeze();
            thdata[12].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame13.frame13_thumb);
            bitmapsourse.Freeze();
            thdata[13].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame14.frame14_thumb);
            bitmapsourse.Freeze();
            thdata[14].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame15.frame15_thumb);
            bitmapsourse.Freeze();
            thdata[15].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame16.frame16_thumb);
            bitmapsourse.Freeze();
            thdata[16].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame17.frame17_thumb);
            bitmapsourse.Freeze();
            thdata[17].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame18.frame18_thumb);
            bitmapsourse.Freeze();
            thdata[18].ImageSource = bitmapsourse;  

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame19.frame19_thumb);
            bitmapsourse.Freeze();
            thdata[19].ImageSource = bitmapsourse; 

            bitmapsourse = CommonMethods.BitmapToBitmapSource(ImageWidgetResource.Frame20.frame20_thumb);
            bitmapsourse.Freeze();
            thdata[20].ImageSource = bitmapsourse; 

            // Copies the 21 prepared thumbnails over the list's existing entries in order.
            for (int i = 0; i < thdata.Length; i++)
            {
                // The flag is cleared before each replacement so that, if the list raises
                // SelectionChanged for it, thumbList_SelectionChanged ignores that event.
                bRaiseEvent = false;
                // Assigning by index replaces an entry in place instead of appending, so the list
                // must already hold at least 21 items.
                FrameMenu.thumbList.Items[i] = thdata[i];
            }

           // Handlers are attached only after the list is filled, so the fill above does not reach
           // LoadFrame through them.
           FrameMenu.thumbList.SelectionChanged +=new SelectionChangedEventHandler(thumbList_SelectionChanged);
           FrameMenu.ValueChanged +=new RoutedEventHandler(FrameMenu_ValueChanged);
           FrameMenu.DoAddDecorate += new RoutedEventHandler(FrameMenu_DoAddDecorate);
           FrameMenu.okBtn.Click += new RoutedEventHandler(okBtn_Click);
           FrameMenu.cancelBtn.Click += new RoutedEventHandler(cancelBtn_Click);
        }

       

        /// <summary>
        /// Detaches the five handlers added in the constructor and then lets FrameMenu release its
        /// own; removing a newly created delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        public void ReleaseEvent()
        {
            FrameMenu.thumbList.SelectionChanged -= new SelectionChangedEventHandler(thumbList_SelectionChanged);
            FrameMenu.ValueChanged -= new RoutedEventHandler(FrameMenu_ValueChanged);
            FrameMenu.DoAddDecorate -= new RoutedEventHandler(FrameMenu_DoAddDecorate);
            FrameMenu.okBtn.Click -= new RoutedEventHandler(okBtn_Click);
            FrameMenu.cancelBtn.Click -= new RoutedEventHandler(cancelBtn_Click);

            FrameMenu.ReleaseEvent();
        }

        /// <summary>
        /// Event_handler : Value into Thumblist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrameMenu_DoAddDecorate(object sender, RoutedEventArgs e)
        {
            // SelectedIndex doubles as the frame number: 0 is no frame, 1 to 20 pick a frame, and
            // -1 (nothing selected) also ends as no frame in LoadFrame.
            int index = FrameMenu.thumbList.SelectedIndex;

            LoadFrame(index);
        }


        /// <summary>
        /// Event_handler : Value above Listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrameMenu_ValueChanged(object sender, RoutedEventArgs e)
        {
           
            // Scrolls the selected thumbnail into view, forces a layout pass, and then scrolls
            // again to the item fetched by index, so the list ends up showing the selection after
            // FrameMenu changes its value.
            FrameMenu.thumbList.ScrollIntoView(FrameMenu.thumbList.SelectedItem);
            FrameMenu.thumbList.UpdateLayout();

                ThumbnailData cit = (ThumbnailData)FrameMenu.thumbList.Items[FrameMenu.thumbList.SelectedIndex];
                FrameMenu.thumbList.ScrollIntoView(cit);
        }


        /// <summary>
        /// LoadFrame
        /// </summary>
        /// <param name="framenumber"></param>
        public void LoadFrame(int framenumber)
        {
            // All target canvases are reached through the parent; if this view is not hosted in a
            // ModifyMenuView, nothing happens.
            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;

             // Clearing first keeps the pieces of successive selections from piling up, and it
             // leaves the frame canvas collapsed for the no-frame case.
             DeletePrevFrame();

            // Frame number 0 or below removes the frame: -1 is stored, and the canvas stays hidden
            // by DeletePrevFrame.
            if (framenumber == NOFRAMENUMBER || framenumber < 0)
            {
                pmenu.MainUI.detailCanvas.FrameInfo.framenumber = -1;

                return;
            }

            // Marks the menu as holding an unconfirmed change; the OK and Cancel handlers reset
            // it.
            FrameMenu.bEdited = true;

            //framenumber setting.
            pmenu.MainUI.detailCanvas.FrameInfo.framenumber = (short)framenumber;

            //Make rects of each frame image unit.
            System.Resources.ResourceManager rm = null;
            object o;
            
            // Numbers 1 to 20 each pick the resource set that holds that frame's pieces, anchor
            // points and stretch setting.
            switch(framenumber)            
            {
                case 1:            
                    {
                        rm = ImageWidgetResource.Frame01.ResourceManager;
                        break;
                    }
                case 2:
                    {
                        rm = ImageWidgetResource.Frame02.ResourceManager;

                        break;
                    }
                case 3:
                    {
                        rm = ImageWidgetResource.Frame03.ResourceManager;
                        break;
                    }
                case 4:
                    {
                        rm = ImageWidgetResource.Frame04.ResourceManager;
                        break;
                    }
                case 5:
                    {
                        rm = ImageWidgetResource.Frame05.ResourceManager;
                        break;
                    }
                case 6:
                    {
                        rm = ImageWidgetResource.Frame06.ResourceManager;
                        break;
                    }
                case 7:
                    {
                        rm = ImageWidgetResource.Frame07.ResourceManager;
                        break;
                    }
                case 8:
                    {
                        rm = ImageWidgetResource.Frame08.ResourceManager;
                        break;
                    }
                case 9:
                   {
                        rm = ImageWidgetResource.Frame09.ResourceManager;
                        break;
                    }
                case 10:
                    {
                        rm = ImageWidgetResource.Frame10.ResourceManager;
                        break;
                    }
                case 11:
                    {
                        rm = ImageWidgetResource.Frame11.ResourceManager;
                        break;
                    }
                case 12:
                    {
                        rm = ImageWidgetResource.Frame12.ResourceManager;                        
                        break;
                    }
                case 13:
                    {
                        rm = ImageWidgetResource.Frame13.ResourceManager;
                        break;
                    }
                case 14:
                    {
                        rm = ImageWidgetResource.Frame14.ResourceManager;
                        break;
                    }
                case 15:
                    {
                        rm = ImageWidgetResource.Frame15.ResourceManager;
                        break;
                    }
                case 16:
                   {
                        rm = ImageWidgetResource.Frame16.ResourceManager;
                        break;
                    }
                case 17:
                    {
                        rm = ImageWidgetResource.Frame17.ResourceManager;
                        break;
                    }
                case 18:
                    {
                        rm = ImageWidgetResource.Frame18.ResourceManager;
                        break;
                    }
                case 19:
                    {
                        rm = ImageWidgetResource.Frame19.ResourceManager;
                        break;
                    }
                case 20:
                    {
                        rm = ImageWidgetResource.Frame20.ResourceManager;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
      

            Rect[] framerectsource = new Rect[8];

            int i;
            System.Drawing.Bitmap bmap;
            ImageSource[] framesource = new ImageSource[8];
            // Loads the eight border pieces clockwise from the top-left corner: 0 top-left, 1 top
            // edge, 2 top-right, 3 right edge, 4 bottom-right, 5 bottom edge, 6 bottom-left, 7
            // left edge.
            for (i = 0; i < 8; i++)
            {
                switch (i)
                {
                    case 0:            
                        {
                            o = rm.GetObject("left_top");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);
                            break;
                        }
                    case 1:
                        {
                            o = rm.GetObject("center_top");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                          
                            break;
                        }
                    case 2:
                        {
                            o = rm.GetObject("right_top");
                            bmap = o as System.Drawing.Bitmap;

                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    case 3:
                        {
                            o = rm.GetObject("right_middle");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    case 4:
                        {
                            o = rm.GetObject("right_bottom");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    case 5:
                        {
                            o = rm.GetObject("center_bottom");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    case 6:
                        {
                            o = rm.GetObject("left_bottom");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    case 7:
                        {
                            o = rm.GetObject("left_middle");
                            bmap = o as System.Drawing.Bitmap;
                            framesource[i] = CommonMethods.BitmapToBitmapSource(bmap);                            
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // Every rect starts at the origin with the piece's own size; the placement code
                // below reads these widths and heights and rebuilds the rects with their final
                // positions.
                framerectsource[i] = new Rect(0, 0, framesource[i].Width, framesource[i].Height);
            }


            // Anchor points are stored as text in the resource set and parsed by
            // GetframeItemStartPosition.
            o = rm.GetObject("left_top_start");
            System.Windows.Point left_top_start = GetframeItemStartPosition(o as string);

            o = rm.GetObject("right_top_start");
            System.Windows.Point right_top_start = GetframeItemStartPosition(o as string);

            // Horizontal overlap between the corners and the image: the top-left width minus its
            // anchor X, plus the top-right anchor X. For an 80-wide corner with anchor X 30 and a
            // right anchor X of 20, this is 80 - 30 + 20 = 70.
            double barricadingcvswidth = framesource[0].Width - left_top_start.X + right_top_start.X;           

            o = rm.GetObject("left_bottom_start");
            System.Windows.Point left_bottom_start = GetframeItemStartPosition(o as string);

            // The same sum vertically, from the top-left height, its anchor Y and the bottom-left
            // anchor Y.
            double barricadingcvsheight = framesource[0].Height - left_top_start.Y + left_bottom_start.Y;

           // The frame is never narrower than its three top pieces side by side, nor shorter than
           // the heights of pieces 0, 3 and 4 stacked.
           double minframewidth = framesource[0].Width + framesource[1].Width + framesource[2].Width;                       
           double minframeheight = framesource[0].Height;
           minframeheight += framesource[3].Height;
           minframeheight += framesource[4].Height;          


           // Frame size is the detail canvas size plus both corners minus the overlap. With the
           // numbers above, a 400-wide canvas and an 80-wide top-right corner give 400 + 80 + 80 -
           // 70 = 490.
           double framewidth = pmenu.MainUI.detailCanvas.ActualWidth + framesource[0].Width + framesource[2].Width - 
                                    barricadingcvswidth;
           double frameheight = pmenu.MainUI.detailCanvas.ActualHeight + framesource[0].Height + framesource[6].Height - 
                                    barricadingcvsheight;
           
           // By default the image sits at the top-left anchor inside the frame.
           pmenu.MainUI.detailCanvas.FrameInfo.imagestartpt = new System.Windows.Point(left_top_start.X,left_top_start.Y);

           // When the minimum wins, the image is centred on that axis instead: a 240-wide minimum
           // around a 100-wide canvas puts the image start at (240 - 100) / 2 = 70.
           if (framewidth < minframewidth)
           {
               framewidth = minframewidth;
               pmenu.MainUI.detailCanvas.FrameInfo.imagestartpt.X = (framewidth - pmenu.MainUI.detailCanvas.ActualWidth) / 2;
           }

           if (frameheight < minframeheight)
           {
               frameheight = minframeheight;
               pmenu.MainUI.detailCanvas.FrameInfo.imagestartpt.Y = (frameheight - pmenu.MainUI.detailCanvas.ActualHeight) / 2;
           }    

           // The frame canvas takes the computed size, and the pieces below are laid out in its
           // coordinates.
           pmenu.MainUI.framecanvas.Width = framewidth;
           pmenu.MainUI.framecanvas.Height = frameheight;

           // Edges stretch unless the resource set has a bStretch entry. In that case only text
           // equal to TRUE, in any letter case, keeps stretching, and any other text turns it off.
           bool bstretch = true;
           o = rm.GetObject("bStretch");

           if (o != null)
           {
                         
               string boolstring = o as string;
               boolstring = boolstring.ToUpper();
               if (boolstring == "TRUE")
               {
                   bstretch = true;
               }
               else 
               {
                   bstretch = false;
               }
           }

           
           // This is the space between the two top corners that the top and bottom edges must
           // fill; a negative result is raised to 1.
           double widthupperframe = framewidth - (framerectsource[0].Width + framerectsource[2].Width);

           if (widthupperframe<0)
           {
               widthupperframe = 1;
           }

           // This is the space between the top-left and bottom-left corners that the left and
           // right edges fill; a negative result is raised to 1.
           double heightrightframe = frameheight - (framerectsource[0].Height + framerectsource[6].Height);

           if (heightrightframe < 0)
           {
               heightrightframe = 1;
           }


            //side rects
            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[0], framerectsource[0],
                                              false);

            // Each edge starts 5 units inside the corner before it and is 5 units longer, so it
            // overlaps that corner and leaves no gap where they meet.
            framerectsource[1] = new Rect(
                 framerectsource[0].Right - 5,
                 framerectsource[0].Top,
                 widthupperframe + 5,
                 framerectsource[1].Height
                 );            

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[1], framerectsource[1],
                                                 bstretch);

            // The left edge stays at x 0 from its origin rect and starts 5 units above the bottom
            // of the top-left corner.
            framerectsource[7] = new Rect(
                 framerectsource[7].Left,
                 framerectsource[0].Height - 5,
                 framesource[7].Width,
                 heightrightframe+5
                 );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[7], framerectsource[7],
                                                 bstretch);

            // The bottom-left corner keeps its size and is pinned to the bottom of the frame.
            framerectsource[6] = new Rect(
                framerectsource[6].Left,
                frameheight - framerectsource[6].Height,
                framerectsource[6].Width,
                framerectsource[6].Height
                );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[6], framerectsource[6],
                 false);


            // The top-right corner keeps its size and is pinned to the right side of the frame.
            framerectsource[2] = new Rect(
                 framewidth - framesource[2].Width,
                 framerectsource[0].Top,
                 framerectsource[2].Width,
                 framerectsource[2].Height
                 );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[2], framerectsource[2],
                false);

            // The right edge lines up with the left side of the top-right corner and starts 5
            // units above that corner's bottom.
            framerectsource[3] = new Rect(
                 framewidth - framesource[2].Width,
                 framerectsource[2].Bottom - 5,
                 framesource[3].Width,
                 heightrightframe + 5
                 );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[3], framerectsource[3],
                bstretch);

            // The bottom edge starts 5 units inside the bottom-left corner and sits on the bottom
            // of the frame.
            framerectsource[5] = new Rect(
                 framerectsource[6].Right - 5,
                 frameheight - framesource[5].Height,
                 widthupperframe + 5,
                 framerectsource[5].Height
                 );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[5], framerectsource[5],
                bstretch);

            // The bottom-right corner is pinned to the bottom-right of the frame.
            framerectsource[4] = new Rect(
                 framewidth - framerectsource[4].Width,
                 frameheight - framesource[4].Height,
                 framerectsource[4].Width,
                 framerectsource[4].Height
                 );

            pmenu.MainUI.framecanvas.AddFrameUnit(framesource[4], framerectsource[4],
                false);
            // The frame canvas is shown only now that all eight pieces are in place.
            pmenu.MainUI.framecanvas.Visibility = Visibility.Visible;

            // The fit-to-view scale is capped at 1, so adding a frame can shrink the view to show
            // everything but never enlarges the image beyond actual size.
            double actrectatio =pmenu.MainUI.ImageCanvas.GetScaleFittoView();

            if (actrectatio > 1)
            {
                pmenu.MainUI.ImageCanvas.ImageScaleValue = 1;
            }
            else
            {
                pmenu.MainUI.ImageCanvas.ImageScaleValue = actrectatio;
            }

            // Refreshes the navigator so it reflects the new frame and scale.
            pmenu.MainUI.ImageCanvas.RefreshNavigatorImageSource();
        }

        void thumbList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Consumes the one-shot suppression and rearms the flag.
            if (!bRaiseEvent)
            {
                bRaiseEvent = true;
                return;
            }
            
            // When FrameMenu reports the change as coming from CHANGECONTROL.THUMBLIST, no frame
            // is loaded here.
            if (FrameMenu.changectrl == CHANGECONTROL.THUMBLIST)
                return;

            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;

            int index = FrameMenu.thumbList.SelectedIndex;

            LoadFrame(index);
        }

        /// <summary>
        /// Empties the frame canvas's graphics and hides it; LoadFrame calls this before each load
        /// so that only one frame is shown.
        /// </summary>
        public void DeletePrevFrame()
        {
            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;            

            pmenu.MainUI.framecanvas.GraphicsList.Clear();
            pmenu.MainUI.framecanvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Marks no frame and hides the frame canvas without clearing its pieces.
        /// </summary>
        private void SetNoFrame()
        {
            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;            

            pmenu.MainUI.detailCanvas.FrameInfo.framenumber = -1;
            pmenu.MainUI.framecanvas.Visibility = Visibility.Collapsed;
        }

        #endregion
        #region Helper

        private System.Windows.Point GetframeItemStartPosition(string pointstr)
        {
            System.Windows.Point targetpoint = new System.Windows.Point();

            int commaseparator = pointstr.IndexOf(',');
            targetpoint.X = Convert.ToDouble(pointstr.Substring(0, commaseparator));
            targetpoint.Y = Convert.ToDouble(pointstr.Substring(commaseparator + 1));

            return targetpoint;
        }
        #endregion

        #region IApplyCancel 멤버
        /// <summary>
        /// okBtn_Click : Add Frame to Bitmap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void okBtn_Click(object sender, RoutedEventArgs e)
        {
            // Confirms the frame: clears the edit mark, records an undo step and calls
            // MakeLastImageData.
            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;                        
            FrameMenu.bEdited = false;

            pmenu.MainUI.ImageCanvas.AddUndo(true);
            // The label applies to the undo step just added by AddUndo.
            pmenu.MainUI.ImageCanvas.LastUndoString = CalleVex.Common.Resources.Res.IEW_FRAME;
            pmenu.MainUI.ImageCanvas.MakeLastImageData();
        }

        /// <summary>
        /// cancelBtn_Click : don't do anything and change the UI to be original.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reverts the change: clears the edit mark, hides the frame canvas and calls
            // ReturntoLastImageData, the counterpart of the MakeLastImageData call in the OK
            // handler.
            ModifyMenuView pmenu = this.Parent as ModifyMenuView;
            if (pmenu == null)
                return;

            FrameMenu.bEdited = false;
            pmenu.MainUI.framecanvas.Visibility = Visibility.Collapsed;

            pmenu.MainUI.ImageCanvas.ReturntoLastImageData();
        }

        /// <summary>
        /// IApplyCancel calls are forwarded unchanged to FrameMenu.
        /// </summary>
        public void Apply()
        {
            FrameMenu.Apply();
        }

        public void Cancel()
        {
            FrameMenu.Cancel();
        }


        #endregion

     
    }
}
