using System.Windows;

// The default style of the canvas items' transform frame (TransformInteractionControl) is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
