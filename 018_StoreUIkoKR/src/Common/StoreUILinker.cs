/*
 * Provides attached properties that make any UIElement act as a link on left click: Url navigates
 * to a page, Command runs an ICommand, BringIntoView scrolls a named element into view, External
 * starts a program, and AdultCheck navigates only after an age check unless flagged otherwise.
 * Setting one of these properties hooks its handler to both the preview mouse-down and mouse-up
 * events of the element. ValidateClick, through the shared static _ClickSender, accepts only a
 * release on the same element that saw the press. The Parameter property supplies the extra
 * argument each action reads, and a click with left Ctrl or left Shift held does nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml;

using StoreUI_ko_KR.Common;
using CalleVex.UI.Dialogs;

namespace StoreUI_ko_KR.Common
{
    public class StoreUILinker
    {
        /// <summary>
        /// Element whose handler saw the latest left-button press, shared by every element and
        /// every property of this class; ValidateClick sets it on press and clears it on a matching
        /// release.
        /// </summary>
        static object _ClickSender = null;

        /// <summary>
        /// Extra argument read by every handler: "Secure" for Url, the CanExecute/Execute argument
        /// for Command, the name of a namescope owner for BringIntoView, program arguments for
        /// External, and the age flag for AdultCheck. It has no change callback and attaches no
        /// handler by itself.
        /// </summary>
        public static readonly DependencyProperty ParameterProperty = DependencyProperty.RegisterAttached( "Parameter", typeof( object ),
            typeof( StoreUILinker ), new FrameworkPropertyMetadata( null ) );

        public static object GetParameter( DependencyObject obj )
        {
            return obj.GetValue( ParameterProperty );
        }

        public static void SetParameter( DependencyObject obj, object value )
        {
            obj.SetValue( ParameterProperty, value );
        }

        /// <summary>
        /// Destination page opened on click; its change callback attaches or detaches UrlHandler.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.RegisterAttached( "Url", typeof( string ),
        typeof( StoreUILinker ), new FrameworkPropertyMetadata( null, UrlChanged ) );

        public static string GetUrl( DependencyObject obj )
        {
            return (string)obj.GetValue( UrlProperty );
        }

        public static void SetUrl( DependencyObject obj, string value )
        {
            obj.SetValue( UrlProperty, value );
        }

        /// <summary>
        /// Setting the property attaches the handler and clearing it to null detaches it; changing
        /// from one non-null value to another removes and re-adds the same static delegate, so the
        /// handler is never attached twice. The element must be a UIElement, otherwise the as-cast
        /// yields null and the call throws.
        /// </summary>
        private static void UrlChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            if( e.OldValue != null )
            {
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( UrlHandler ) );
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( UrlHandler ) );
            }
            if( e.NewValue != null )
            {
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( UrlHandler ) );
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( UrlHandler ) );
            }
        }

        private static void UrlHandler( object sender, MouseButtonEventArgs e )
        {
            // ValidateClick runs before the Ctrl and Shift tests so that a press is still recorded
            // and a release still clears _ClickSender when a modifier cancels the action.
            if( !ValidateClick( sender, e.ButtonState ) || Keyboard.IsKeyDown( Key.LeftCtrl ) || Keyboard.IsKeyDown( Key.LeftShift ) ) return;

            FrameworkElement fe = sender as FrameworkElement;
            if( fe != null )
            {
                // The values are read at click time, so later changes to Url or Parameter take
                // effect without re-attaching anything.
                string url = GetUrl( fe );
                object param = GetParameter( fe );

                /* 이동 URL이 지정되었는지부터 본다 */
                if( ( url != null ) && ( ( url = url.Trim() ).Length > 0 ) )
                {
                    // Only the exact string "Secure" selects SecurePage; any other Parameter,
                    // including null, navigates as NonSecurePage. Example: Url=" /item " has been
                    // trimmed to "/item" by this point.
                    GoPageType type = ( param is string && param.Equals( "Secure" ) ) ? GoPageType.SecurePage : GoPageType.NonSecurePage;
                    Utils.GoToPageItem( sender, url, type, "N" );
                }
                else
                {
                    /* 페이지 이동이 지정되지 않았다면.... */
                    Utils.MessageBox( sender, "이동 경로가 지정되지 않았습니다." );
                }
            }
            else
            {
                /* FrameworkElement를 상속받지 않은 오브젝트
                 * 이것은 해당 컨트롤 프로그래머쪽 오류이므로 우리가 처리할 여지가 없습니다. */
                Utils.MessageBox( sender, "이벤트 전달 객체가 없거나 FrameworkElement를 상속받지 않았습니다." );
            }
        }

        /// <summary>
        /// ICommand run on click, with Parameter as its argument.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached( "Command", typeof( ICommand ),
            typeof( StoreUILinker ), new FrameworkPropertyMetadata( null, CommandChanged ) );

        public static ICommand GetCommand( DependencyObject obj )
        {
            return (ICommand)obj.GetValue( CommandProperty );
        }

        public static void SetCommand( DependencyObject obj, ICommand value )
        {
            obj.SetValue( CommandProperty, value );
        }

        /// <summary>
        /// Same attach and detach rule as UrlChanged, applied to CommandHandler.
        /// </summary>
        private static void CommandChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            if( e.OldValue != null )
            {
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( CommandHandler ) );
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( CommandHandler ) );
            }
            if( e.NewValue != null )
            {
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( CommandHandler ) );
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( CommandHandler ) );
            }
        }

        private static void CommandHandler( object sender, MouseButtonEventArgs e )
        {
            if( !ValidateClick( sender, e.ButtonState ) || Keyboard.IsKeyDown( Key.LeftCtrl ) || Keyboard.IsKeyDown( Key.LeftShift ) ) return;

            FrameworkElement fe = sender as FrameworkElement;
            if( fe != null )
            {
                ICommand cmd = GetCommand( fe );
                object param = GetParameter( fe );

                /* ICommand가 지정되었는지를 먼저 본다 */
                if( cmd != null )
                {
                    // When CanExecute returns false the click is ignored without a message;
                    // Parameter is passed unchanged to both calls.
                    if( cmd.CanExecute( param ) )
                        cmd.Execute( param );
                }
                else
                {

                    Utils.MessageBox( sender, "명령이 지정되지 않았습니다." );
                }
            }
            else
            {
                /* FrameworkElement를 상속받지 않은 오브젝트
                 * 이것은 해당 컨트롤 프로그래머쪽 오류이므로 우리가 처리할 여지가 없습니다. */
                Utils.MessageBox( sender, "이벤트 전달 객체가 없거나 FrameworkElement를 상속받지 않았습니다." );
            }
        }

        /// <summary>
        /// Name of the element to scroll into view, looked up only when the click happens.
        /// </summary>
        public static readonly DependencyProperty BringIntoViewProperty = DependencyProperty.RegisterAttached( "BringIntoView", typeof( string ),
        typeof( StoreUILinker ), new FrameworkPropertyMetadata( null, BringIntoViewChanged ) );

        public static string GetBringIntoView( DependencyObject obj )
        {
            return (string)obj.GetValue( BringIntoViewProperty );
        }

        public static void SetBringIntoView( DependencyObject obj, string value )
        {
            obj.SetValue( BringIntoViewProperty, value );
        }

        /// <summary>
        /// Same attach and detach rule as UrlChanged, applied to BringIntoViewHandler.
        /// </summary>
        private static void BringIntoViewChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            if( e.OldValue != null )
            {
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( BringIntoViewHandler ) );
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( BringIntoViewHandler ) );
            }
            if( e.NewValue != null )
            {
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( BringIntoViewHandler ) );
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( BringIntoViewHandler ) );
            }
        }

        private static void BringIntoViewHandler( object sender, MouseButtonEventArgs e )
        {
            if( !ValidateClick( sender, e.ButtonState ) || Keyboard.IsKeyDown( Key.LeftCtrl ) || Keyboard.IsKeyDown( Key.LeftShift ) ) return;

            FrameworkElement fe = sender as FrameworkElement;
            if( fe != null )
            {
                string targetName = GetBringIntoView( fe );
                object param = GetParameter( fe );

                /* 컨트롤 이름이 지정되었는지부터 본다 */
                if( ( targetName != null ) && ( ( targetName = targetName.Trim() ).Length > 0 ) )
                {
                    // A string Parameter names the element whose namescope is searched, found from
                    // fe; otherwise fe itself is the starting point. Example: Parameter="Root" and
                    // BringIntoView="Section2" find Root first, then Section2 through Root. A
                    // found object that is not a FrameworkElement makes the cast throw.
                    FrameworkElement owner = ( param is string ) ? (FrameworkElement)fe.FindName( param as string ) : fe;
                    if( owner != null )
                    {
                        FrameworkElement target = (FrameworkElement)owner.FindName( targetName );
                        if( target != null )
                        {
                            // BringIntoView asks the enclosing scrollable parent, such as a
                            // ScrollViewer, to scroll the target into view.
                            target.BringIntoView();
                        }
                        else
                        {
                            /* 대상을 찾을 수 없다면.... */
                            Utils.MessageBox( sender, "스크롤 대상을 찾을 수 없습니다." );
                        }
                    }
                    else
                    {
                        /* 검색 대상이 null이라면.... */
                        Utils.MessageBox( sender, "스크롤 대상을 검색할 객체를 찾을 수 없습니다." );
                    }
                }
                else
                {
                    /* 이동 타겟이 지정되지 않았다면.... */
                    Utils.MessageBox( sender, "스크롤 대상이 지정되지 않았습니다." );
                }
            }
            else
            {
                /* FrameworkElement를 상속받지 않은 오브젝트
                 * 이것은 해당 컨트롤 프로그래머쪽 오류이므로 우리가 처리할 여지가 없습니다. */
                Utils.MessageBox( sender, "이벤트 전달 객체가 없거나 FrameworkElement를 상속받지 않았습니다." );
            }
        }

        #region External

        /// <summary>
        /// Program or file name passed to Process.Start on click; Parameter supplies its arguments.
        /// </summary>
        public static readonly DependencyProperty ExternalProperty = DependencyProperty.RegisterAttached( "External", typeof( string ),
        typeof( StoreUILinker ), new FrameworkPropertyMetadata( null, ExternalChanged ) );

        public static string GetExternal( DependencyObject obj )
        {
            return (string)obj.GetValue( ExternalProperty );
        }

        public static void SetExternal( DependencyObject obj, string value )
        {
            obj.SetValue( ExternalProperty, value );
        }

        /// <summary>
        /// Same attach and detach rule as UrlChanged, applied to ExternalHandler.
        /// </summary>
        private static void ExternalChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            if( e.OldValue != null )
            {
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( ExternalHandler ) );
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( ExternalHandler ) );
            }
            if( e.NewValue != null )
            {
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( ExternalHandler ) );
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( ExternalHandler ) );
            }
        }

        private static void ExternalHandler( object sender, MouseButtonEventArgs e )
        {
            if( !ValidateClick( sender, e.ButtonState ) || Keyboard.IsKeyDown( Key.LeftCtrl ) || Keyboard.IsKeyDown( Key.LeftShift ) ) return;

            FrameworkElement fe = sender as FrameworkElement;
            if( fe != null )
            {
                string url = GetExternal( fe );
                object param = GetParameter( fe );

                /* 실행 경로가 지정되었는지부터 본다 */
                if( ( url != null ) && ( ( url = url.Trim() ).Length > 0 ) )
                {
                    string parameter = string.Empty;

                    // When Parameter is bound to XML data, the element's InnerText is used; any
                    // other non-string value becomes null, and the program then starts without
                    // arguments.
                    if( param is XmlElement )
                    {
                        parameter = (param as XmlElement).InnerText;
                    }
                    else
                    {
                        parameter = param as string;
                    }

                    if( ( parameter != null ) && ( ( parameter = parameter.Trim() ).Length > 0 ) )
                    {
                        // Example: External="tool.exe" with Parameter bound to <Arg> 42 </Arg>
                        // starts tool.exe with the argument "42" after trimming; an empty or blank
                        // Parameter takes the branch below.
                        System.Diagnostics.Process.Start( url, parameter );
                    }
                    else
                    {
                        System.Diagnostics.Process.Start( url );
                    }
                }
                else
                {
                    /* 외부 프로그램이 지정되지 않았다면.... */
                    Utils.MessageBox( sender, "외부 프로그램이 지정되지 않았습니다." );
                }
            }
            else
            {
                /* FrameworkElement를 상속받지 않은 오브젝트
                 * 이것은 해당 컨트롤 프로그래머쪽 오류이므로 우리가 처리할 여지가 없습니다. */
                Utils.MessageBox( sender, "이벤트 전달 객체가 없거나 FrameworkElement를 상속받지 않았습니다." );
            }
        }
        #endregion

        #region AdultCheck

                /// <summary>
                /// Destination URL guarded by an age check; the Parameter flag decides whether the
                /// check applies.
                /// </summary>
                public static readonly DependencyProperty AdultCheckProperty = DependencyProperty.RegisterAttached( "AdultCheck", typeof( string ),
        typeof( StoreUILinker ), new FrameworkPropertyMetadata( null, AdultCheckChanged ) );

        public static string GetAdultCheck( DependencyObject obj )
        {
            return (string)obj.GetValue( AdultCheckProperty );
        }

        public static void SetAdultCheck( DependencyObject obj, string value ) 
        {
            obj.SetValue( AdultCheckProperty, value );
        }

        /// <summary>
        /// Same attach and detach rule as UrlChanged, applied to AdultCheckHandler.
        /// </summary>
        private static void AdultCheckChanged( DependencyObject obj, DependencyPropertyChangedEventArgs e )
        {
            if( e.OldValue != null )
            {
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( AdultCheckHandler ) );
                ( obj as UIElement ).RemoveHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( AdultCheckHandler ) );
            }
            if( e.NewValue != null )
            {
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler( AdultCheckHandler ) );
                ( obj as UIElement ).AddHandler( UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler( AdultCheckHandler ) );
            }
        }

        private static void AdultCheckHandler( object sender, MouseButtonEventArgs e )
        {
            if( !ValidateClick( sender, e.ButtonState ) || Keyboard.IsKeyDown( Key.LeftCtrl ) || Keyboard.IsKeyDown( Key.LeftShift ) ) return;

            FrameworkElement fe = sender as FrameworkElement;
            if( fe != null )
            {
                // Here the property value is the destination URL, while Parameter carries the age
                // flag read below.
                string url = GetAdultCheck( fe );
                object param = GetParameter( fe );

                /* 이동 URL이 지정되었는지부터 본다 */
                if( ( url != null ) && ( ( url = url.Trim() ).Length > 0 ) )
                {
                    string adultUrl = string.Empty;

                    if( param is XmlElement )
                    {
                        adultUrl = (param as XmlElement).InnerText;
                    }
                    else
                    {
                        adultUrl = param as string;
                    }

                    // A null or blank flag ends the click silently, with no navigation and no
                    // message.
                    if( ( adultUrl != null ) && ( ( adultUrl = adultUrl.Trim() ).Length > 0 ) )
                    {
                        // Only the exact flag "N" skips the age check and uses GoToPageItem's
                        // shorter overload; any other non-blank value, such as "Y", requires
                        // Utils.AdultCheck to return true and then navigates as SecurePage.
                        if( adultUrl.Equals( "N" ) )
                        {
                            Utils.GoToPageItem( sender, url );
                        }
                        else
                        {
                            if( Utils.AdultCheck(sender) )
                                Utils.GoToPageItem( sender, url, GoPageType.SecurePage, "N" );
                            else
                                Utils.MessageBox( sender, "19세 미만 청소년의 정보이용이 제한된 콘텐츠입니다. ",
                                    CalleVex.Common.Resources.Res.GARTENIX_MainTitle, TypedMessagePanel.MessageType.Information, MessageBoxOption.OK );
                        }
                    } 
                }
                else
                {
                    /* 페이지 이동이 지정되지 않았다면.... */
                    Utils.MessageBox( sender, "이동 경로가 지정되지 않았습니다." );
                }
            }
            else
            {
                /* FrameworkElement를 상속받지 않은 오브젝트
                 * 이것은 해당 컨트롤 프로그래머쪽 오류이므로 우리가 처리할 여지가 없습니다. */
                Utils.MessageBox( sender, "이벤트 전달 객체가 없거나 FrameworkElement를 상속받지 않았습니다." );
            }
        }
        #endregion

        /// <summary>
        /// 마우스 클릭의 유효성 검사 (드래그앤드랍, 자식 객체 클릭 방지)
        /// </summary> 
        private static bool ValidateClick( object sender, MouseButtonState state )
        {
            // 마우스가 눌려져 있으면 클릭의 시작이므로 무조건 기억하고 무효 판정합니다.
            if( state == MouseButtonState.Pressed )
            {
                // A press always returns false; the sender is kept so the release can be matched.
                // Preview events tunnel from the root down, so when nested elements both carry a
                // linker property, the innermost one is stored last and is the one whose release
                // matches.
                _ClickSender = sender;
                return false;
            }
            else if( sender == _ClickSender )
            {
                // 클릭을 시작했던 객체와 같은 객체이므로 정상적인 클릭입니다.
                _ClickSender = null;
                // Clearing after a match lets only one handler per click succeed: if one element
                // carries two linker properties, the first handler to see the release matches and
                // the second finds _ClickSender null. A release on a different element, as after
                // dragging from A to B, fails and leaves A stored until the next press replaces
                // it.
                return true;
            }
            else
            {
                // 클릭을 시작했던 객체와 다른 경우이므로 자식 객체나 드래그앤드랍이 시작된 클릭입니다.
                // 이 경우 클릭의 종료이지만 다른 객체에서 처리하도록 기억하고 무효 판정합니다.
                return false;
            }
        }
    }
}
