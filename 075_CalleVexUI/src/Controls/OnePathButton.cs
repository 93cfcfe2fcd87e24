/*
 * Button that draws a single Path taken from a resource. MakePath names a Path resource whose
 * Data, Width and Height are copied into the template's PART_Path. The four fill properties name
 * Brush resources that are swapped in for the normal, hover, pressed and disabled states. Resolved
 * path data is cached in a static dictionary keyed by resource key and shared by all instances, so
 * each key is looked up once. OnInitialized forces the template early, and both OnApplyTemplate
 * and OnMakePathChanged copy cached data into PART_Path, which covers MakePath being set either
 * before or after the template is applied.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.UI.Common;


namespace CalleVex.UI.Controls
{
    /// <summary>
    /// 리소스화된 Geometry를 Path로 만들어 title bar에 버튼으로 만들때 주기적으로 생성을 해야하는 버튼들에 대해서 코드를 단순하게
    /// 하기 위해 기존에 사용하던 버튼을 수정 확장한 버튼
    /// </summary>
    [TemplatePart(Name="PART_Path", Type = typeof(Path))]
    public class OnePathButton:ButtonBase
    {
        static OnePathButton()
        {
            // Makes the default style lookup use OnePathButton, so the theme style for this type
            // supplies a template containing PART_Path.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(OnePathButton),new FrameworkPropertyMetadata(typeof(OnePathButton)));
            
        }
        /// <summary>
        /// PART_Path from the current template. It is null until OnApplyTemplate runs, or when the
        /// template lacks that part, and in either case OnMakePathChanged skips applying geometry.
        /// </summary>
        private Path typicalPath;
        //만들어진 Path 들을 저장해둘 딕셔너리
        private static Dictionary<string, PathInfo> _PathInfoDic = new Dictionary<string, PathInfo>();

        /// <summary>
        /// Holds the key of a Path resource, not path data; the change callback resolves that key
        /// and caches the result.
        /// </summary>
        private static readonly DependencyProperty MakePathProperty =
            DependencyProperty.Register("MakePath",
                typeof(string), typeof(OnePathButton),
                new PropertyMetadata(string.Empty, OnePathButton.OnMakePathChanged));

        //기본 채우기
        private static readonly DependencyProperty DefaultPathFillProperty =
            DependencyProperty.Register("DefaultPathFill", typeof(string), typeof(OnePathButton), 
            new PropertyMetadata(string.Empty));

        //마우스 오버시 채우기
        private static readonly DependencyProperty OverFillProperty = 
            DependencyProperty.Register("OverFill",typeof(string),typeof(OnePathButton),
            new PropertyMetadata(string.Empty));

        //눌렀을 때 채우기
        private static readonly DependencyProperty PressFillProperty =
            DependencyProperty.Register("PressFill", typeof(string), typeof(OnePathButton),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Resource key of the brush used while IsEnabled is false. When it is empty, enabling or
        /// disabling leaves the fill unchanged.
        /// </summary>
        private static readonly DependencyProperty DisableFillProperty =
            DependencyProperty.Register("DisableFill", typeof(string), typeof(OnePathButton),
            new PropertyMetadata(string.Empty));



        public static void OnMakePathChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            OnePathButton one = target as OnePathButton;

            // Returns early when the old and new values are the same object.
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            
            // Only the first button to set a given key fills the cache. FindResource searches from
            // that button's place in the tree, and later buttons using the key reuse this entry
            // even if their own resource scope would resolve it differently. FindResource throws
            // when the key is not found, and the cast requires the resource to be a Path.
            if (e.NewValue != null && !_PathInfoDic.ContainsKey((String)e.NewValue) && !String.IsNullOrEmpty((String)e.NewValue))
            {
                // Data, Width and Height are read from the same resource, which is looked up once
                // for each of the three values.
                _PathInfoDic.Add((String)e.NewValue,
                    new PathInfo()
                    {                        
                        PathGeometry = ((Path)one.FindResource((String)e.NewValue)).Data,
                        
                        PathWidth = ((Path)one.FindResource((String)e.NewValue)).Width,
                        PathHeight = ((Path)one.FindResource((String)e.NewValue)).Height
                    }
                );
            }
            PathInfo info = null;
            // If the template is not applied yet, nothing is assigned here and OnApplyTemplate
            // copies the cached entry later.
            if (one.typicalPath != null && e.NewValue != null && _PathInfoDic.TryGetValue((String)e.NewValue, out info))
            {
                one.typicalPath.Data = info.PathGeometry;
                one.typicalPath.Width = info.PathWidth;
                one.typicalPath.Height = info.PathHeight;
            }
            if(e.OldValue != null && !_PathInfoDic.ContainsKey((String)e.OldValue))
            {
                _PathInfoDic.Remove((String)e.OldValue);
            }
        }

        //Geometry를 저장한 리소스에 대한 키. 이 키 하나로 새로 생성하거나 기존 값을 읽어서 Path의 Data로 표시한다.
        public string MakePath
        {
            get { return (string)GetValue(MakePathProperty); }
            set { SetValue(MakePathProperty, value); }
        }
        //Path기본 채우기
        public string DefaultPathFill
        {
            get { return (string)GetValue(DefaultPathFillProperty); }
            set { SetValue(DefaultPathFillProperty, value); }
        }
        //Path 마우스 오버시 채우기
        public string OverFill
        {
            get { return (string)GetValue(OverFillProperty); }
            set { SetValue(OverFillProperty, value); }
        }
        //Path 클릭시 채우기
        public string PressFill
        {
            get { return (string)GetValue(PressFillProperty); }
            set { SetValue(PressFillProperty, value); }
        }

        public string DisableFill
        {
            get { return (string)GetValue(DisableFillProperty); }
            set { SetValue(DisableFillProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Forces OnApplyTemplate during initialization so that PART_Path is available for the
            // fill changes handled in OnPropertyChanged.
            ApplyTemplate();
        }
        #region 오버라이딩

        /// <summary>
        /// 템플릿이 적용(다시 적용되어야할 때 포함)되었을 때 호출됩니다.
        /// </summary>
        public override void OnApplyTemplate()
        {
            typicalPath = Template.FindName("PART_Path", this) as Path;
            if (typicalPath != null)
            {
                PathInfo info = null;
                // MakePath defaults to an empty string, which is never cached, so a button without
                // MakePath keeps the template's own path data. The default fill is applied only
                // when a cached entry exists.
                if (_PathInfoDic.TryGetValue(this.MakePath, out info))
                {
                    typicalPath.Data = info.PathGeometry;
                    typicalPath.Fill = FindResource(DefaultPathFill) as Brush;
                    typicalPath.Width = info.PathWidth;
                    typicalPath.Height = info.PathHeight;
                }
            }
            base.OnApplyTemplate();
        }

        /// <summary>
        /// 프로퍼티값이 변경되었을 때 호출됩니다.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Fills are swapped based on the name of the changed property; any other property
            // passes straight to the base.
            switch (e.Property.Name)
            {
                case "IsMouseOver":
                    // Hover changes are ignored while the button is disabled, so they never
                    // overwrite the disabled fill. An empty OverFill leaves the fill alone.
                    if (OverFill == null || String.IsNullOrEmpty(OverFill) || !IsEnabled)
                    {
                        break;
                    }
                    if ((bool)e.NewValue)
                    {
                        typicalPath.Fill = FindResource(OverFill) as Brush;
                    }
                    else
                    {
                        typicalPath.Fill = FindResource(DefaultPathFill) as Brush;
                    }
                    break;
                case "IsPressed":
                    if (PressFill == null || String.IsNullOrEmpty(PressFill) || !IsEnabled)
                    {
                        break;
                    }
                    // On release, the fill goes to OverFill, or to DefaultPathFill when OverFill
                    // is empty, whether or not the pointer is still over the button.
                    if ((bool)e.NewValue)
                    {
                        typicalPath.Fill = FindResource(PressFill) as Brush;
                    }
                    else if (OverFill != null)
                    {
                        if (String.IsNullOrEmpty(OverFill))
                        {
                            typicalPath.Fill = FindResource(DefaultPathFill) as Brush;
                        }
                        else
                        {
                            typicalPath.Fill = FindResource(OverFill) as Brush;
                        }
                    }
                    break;
                case "IsEnabled":
                    if (DisableFill == null || String.IsNullOrEmpty(DisableFill))
                    {
                        break;
                    }
                    // Re-enabling restores DefaultPathFill rather than OverFill, even if the
                    // pointer is over the button.
                    if ((bool)e.NewValue)
                    {
                        typicalPath.Fill = FindResource(DefaultPathFill) as Brush;
                    }
                    else
                    {
                        typicalPath.Fill = FindResource(DisableFill) as Brush;
                    }
                    break;
            }
            base.OnPropertyChanged(e);
        }
        #endregion
    }

    /// <summary>
    /// Cache entry holding the Data, Width and Height read from one Path resource.
    /// </summary>
    public class PathInfo
    {
        public Geometry PathGeometry { get; set; }
        public double PathWidth { get; set; }
        public double PathHeight { get; set; }
    }
}
