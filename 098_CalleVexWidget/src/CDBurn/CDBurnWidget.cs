/*
 * Sets up the disc-burning widget. The constructor fills in its localized title and description,
 * its icon URIs and its startup size. InitializeSubFrame then builds the burning main window and
 * hosts it in a BigSubFrame. That step reads StartUpWidth, StartUpHeight and WidgetTopIconUri, so
 * it relies on the constructor having run first. It also binds the frame's dim state to the
 * burn-settings button.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using RocketDivision.StarBurnX;

using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.CDBurn
{
    public class CDBurnWidget : WidgetBase
    {
        public CDBurnWidget()
        {
            this.Title = Res.CDB_MainTitle;
            this.Description = Res.CDB_MainDescription;

            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.CDBurn;component/Images/widget_icon_DiscBurning.png";
            WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.CDBurn;component/images/widget_topIcon_DiscBurning.png";

            StartUpWidth = 568 + BigSubFrame.WidthGap;
            StartUpHeight = 500 + BigSubFrame.HeightGap;
        }

        public override void InitializeSubFrame()
        {
            // Lets the base class initialize before MainSubFrame is assigned below.
            base.InitializeSubFrame();

            CDBurnMainWindow sf = new CDBurnMainWindow();

            MainSubFrame = new BigSubFrame((UIElement)sf,
                                 Title, null, WidgetTopIconUri);

            MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.CDBurn;component/images/widget_topIcon_DiscBurning_dim.png"));
            MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.CDBurn;component/images/widget_topIcon_DiscBurning_small.png"));
            MainSubFrame.MinHeight = 500;
            MainSubFrame.MinWidth = 578;
            MainSubFrame.Width = StartUpWidth;
            MainSubFrame.Height = StartUpHeight;
            sf.Width = StartUpWidth - BigSubFrame.WidthGap;
            sf.Height = StartUpHeight - BigSubFrame.HeightGap;

            if (MainSubFrame is BigSubFrame)
            {
                BigSubFrame bigSubFrame = MainSubFrame as BigSubFrame;


                // The binding takes the frame's IsDIM value as its source, so the settings
                // button's IsDim value follows the frame's.
                Binding BindisDIM = new Binding("IsDIM");
                BindisDIM.Source = bigSubFrame;
                sf.ui_btnBurnSetting.SetBinding(btnSystemGroupStyle.IsDimProperty, BindisDIM);

            }
        }
    }
}
