/*
 * A popup control that reports closing and title changes to its host through the IPopupFrame
 * events, and reaches its RichInfoPopupVM by casting DataContext. The host subscribes to Closed
 * and TitleChange, and Close and SetTitle pass the call on only when a subscriber exists, so
 * calling them before any host attaches has no effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.MVVM;
using System.Windows.Controls.Primitives;
using Kies.UI.Controls;

namespace Kies.Plugin.MusicManager
{
    public partial class RichInfoPopup : UserControl, IPopupFrame
    {
        #region IPopupFrame 変数定義／関数実装

        //--------------------------------------
        //	Popupイベント
        //--------------------------------------
        public event Close	Closed;
		public void Close()
		{
			if(Closed != null){
				Closed();
			}
		}

		//--------------------------------------
		//	Dialog返送用プロパティ
		//--------------------------------------
		public Boolean		DialogResult	{
			set;
			get;
		}

		//--------------------------------------
		//	Popupイベント
		//--------------------------------------
		public event SetTitle TitleChange;
		public void SetTitle(String title)
		{
			if(TitleChange != null){
				TitleChange(title);
			}
		}

		#endregion

        private RichInfoPopupVM ViewModel
        {
            get
            {
                // Returns null rather than throwing when DataContext is unset or holds another
                // type.
                return DataContext as RichInfoPopupVM;
            }
        }
       
        public RichInfoPopup()
        {
            // Loads the XAML markup; named elements and their event handlers are connected only
            // once this call has run.
            InitializeComponent();

            
        }

        private void ui_libSimilarityAlbum_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RichInfoPopupVM vm = DataContext as RichInfoPopupVM;
        }

        private void ui_libSimilarityAlbum_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            RichInfoPopupVM vm = DataContext as RichInfoPopupVM;
        }
    }
}
