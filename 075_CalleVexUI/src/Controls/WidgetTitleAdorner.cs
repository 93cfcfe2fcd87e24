/*
 * Shows a WidgetIconTitleCtrl as the single child of an adorner. It places the title relative to
 * the adorned element. MeasureOverride sizes the adorner to the title's desired size.
 * ArrangeOverride then turns that size into a rectangle whose offset depends on three things: the
 * adorned element's type, the widget namespace, and the dock state and language mode from
 * RegistryManager. The constructor and the VisualChildrenCount, GetVisualChild and LogicalChildren
 * overrides together expose the title as the adorner's only visual and logical child. Without
 * them, layout, rendering and hit testing would not reach it.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Collections.Generic;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Resources;
using System.Windows.Controls;
using CalleVex.Common.Util;


namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Widget Title Adorner
    /// </summary>
    public class WidgetTitleAdorner : Adorner
    {
        private ArrayList _logicalChildren;
        /// <summary>
        /// The title shown by this adorner; it is positioned and, for a WidgetDock, retitled on
        /// each arrange.
        /// </summary>
        public WidgetIconTitleCtrl _widgetTitle;
        /// <summary>
        /// Kept so ArrangeOverride can read the element's type and RenderSize.
        /// </summary>
        private UIElement _adornedElement;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="adornedElement">Adorner 적용대상</param>
        /// <param name="widgetTitle">title 설정</param>
        public WidgetTitleAdorner(UIElement adornedElement, WidgetIconTitleCtrl widgetTitle)
            : base(adornedElement)
        {
            _adornedElement = adornedElement;
            _widgetTitle = widgetTitle;
            // Both calls are needed to attach the title to the adorner's trees; they pair with the
            // VisualChildrenCount and GetVisualChild overrides below.
            AddLogicalChild(_widgetTitle);
            AddVisualChild(_widgetTitle);
        }


        /// <summary>
        /// 제목 크기 계산
        /// </summary>
        /// <param name="constraint">요청된 위치.</param>
        protected override Size MeasureOverride(Size constraint)
        {
            // The adorner asks for exactly what the title wants, so the finalSize passed to
            // ArrangeOverride is normally the title's own size.
            _widgetTitle.Measure(constraint);
            return _widgetTitle.DesiredSize;
        }

        /// <summary>
        /// 제목 위치 계산 짭아지만 Measure로 구하지 못할 경우.
        /// </summary>
        /// <param name="finalSize">finalSize</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Point point = new Point();
            Size size = _adornedElement.RenderSize;
            // The default centres the title over the adorned element; for example, an 80-wide
            // element and a 60-wide title give X = 40 - 30 = 10.
            point = new Point(size.Width / 2 - finalSize.Width / 2, -10);

            //위치 조정
            if (RegistryManager.IsKorOrEngMode)
            {
                point.Y = 10;
            }
            else
            {
                point.Y = 10;
            }

            // For widget icons, the namespace is lower-cased before matching, so "Setting" and
            // "SETTING" both take the first branch.
            if (_adornedElement is WidgetIconCtrl)
            {
                if (((_adornedElement as WidgetIconCtrl).WidgetNamespace.ToLower()).Contains("setting"))
                {
                    if (RegistryManager.WidgetDockState == false)
                    {
                        // Y starts at 10, so undocked settings icons end at 10 - 38 = -28, and
                        // docked ones end at -40 or -52 depending on the language mode.
                        point.Y -= 38;
                    }
                    else
                    {
                        if (RegistryManager.IsKorOrEngMode)
                        {
                            point.Y -= 50;
                        }
                        else
                        {
                            point.Y -= 62;
                        }
                    }
                }
                else if (((_adornedElement as WidgetIconCtrl).WidgetNamespace.ToLower()).Contains("firmwareupdate"))
                {
                    if (RegistryManager.WidgetDockState == false)
                    {
                        point.Y -= 38;
                    }
                    else
                    {
                        if (RegistryManager.IsKorOrEngMode)
                        {
                            point.Y -= 50;
                        }
                        else
                        {
                            point.Y -= 62;
                        }
                    }
                }
                else
                {
                    if (RegistryManager.WidgetDockState == false)
                    {
                        // Other icons keep the centred X but reset Y: -10 when undocked and -27
                        // when docked.
                        System.Windows.Size iconSize = _adornedElement.RenderSize;
                        point = new Point(iconSize.Width / 2 - finalSize.Width / 2, -10);
                    }
                    else
                    {
                        point = new Point(_adornedElement.RenderSize.Width / 2 - finalSize.Width / 2, -27);
                    }
                }
            }
            else
            {
                if (_adornedElement is WidgetDock)
                {
                    if (RegistryManager.IsKorOrEngMode)
                    {
                        // For the dock, the check state of btnAllAlignment picks both the title
                        // text and its height: 40 or 15 when unchecked, depending on language
                        // mode, and 60 when checked.
                        if ((_adornedElement as WidgetDock).btnAllAlignment.IsChecked == false)
                        {
                            _widgetTitle.WidgetName = Res.WGD_text_Small_sorting_icons_forms_dock;
                            point.Y = 40;
                        }
                        else
                        {
                            _widgetTitle.WidgetName = Res.WGD_text_Large_sorting_icons_form_dock;
                            point.Y = 60;
                        }
                    }
                    else
                    {
                        if ((_adornedElement as WidgetDock).btnAllAlignment.IsChecked == false)
                        {
                            _widgetTitle.WidgetName = Res.WGD_text_Small_sorting_icons_forms_dock;
                            point.Y = 15;
                        }
                        else
                        {
                            _widgetTitle.WidgetName = Res.WGD_text_Large_sorting_icons_form_dock;
                            point.Y = 60;
                        }
                    }

                    // The text block is written directly as well as WidgetName, so the new dock
                    // title text shows in this same arrange pass.
                    _widgetTitle.ui_tbkWidgetName.Text =  _widgetTitle.WidgetName;
                }
                else
                {
                    point.Y = 0;
                }

                // Every element that is not a widget icon gets a fixed left offset of 25 rather
                // than a centred X.
                point.X = 25;
            }

            // The rectangle keeps the size the layout gave the adorner and only moves its origin.
            Rect rect = new Rect(point, finalSize);

            _widgetTitle.OnApplyTemplate();
            _widgetTitle.Arrange(rect);

            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                // The title is the only visual child, so GetVisualChild accepts index 0 alone.
                return 1;
            }
        }


        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");

            return _widgetTitle;
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                // The list is built on first access and reused afterwards, holding the title as it
                // was at that moment.
                if (_logicalChildren == null)
                {
                    _logicalChildren = new ArrayList();
                    _logicalChildren.Add(_widgetTitle);
                }
                return _logicalChildren.GetEnumerator();
            }
        }


    }
}
