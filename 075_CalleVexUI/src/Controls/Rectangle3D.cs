/*
 * Shows one flat rectangle, textured by Material, inside a Viewport3D. The constructor adds a
 * single GeometryModel3D plus a gray ambient light and a directional light. The Material,
 * Transform and Geometry dependency properties pass each new value on to that model through their
 * change callbacks. On every arrange pass the control rebuilds the camera and the rectangle mesh.
 * When IsFolding is true (the default), the mesh is two units high and aspect-ratio wide;
 * otherwise it is measured in layout units. The rebuilt mesh is assigned through Geometry, so it
 * reaches the model by the same callback path.
 */
using System;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public class Rectangle3D : Viewport3D
    {

        public static readonly DependencyProperty MaterialProperty;
        public static readonly DependencyProperty TransformProperty;
        public static readonly DependencyProperty GeometryProperty;

        /// <summary>
        /// Shared target of all three property callbacks; it is created in the instance
        /// constructor, before any SetValue on this control can run a callback.
        /// </summary>
        public readonly GeometryModel3D rectangleModel3D;
        static Rectangle3D()
        {
            // AddOwner reuses the existing GeometryModel3D and Model3D property identifiers, so
            // the same property names apply to this control. The defaults are null until a value
            // is set.
            MaterialProperty = GeometryModel3D.MaterialProperty.AddOwner(
                typeof(Rectangle3D),
                new FrameworkPropertyMetadata((Material)null,
                    new PropertyChangedCallback(OnMaterialChanged)));

            TransformProperty = Model3D.TransformProperty.AddOwner(
                typeof(Rectangle3D),
                new FrameworkPropertyMetadata((Transform3D)null,
                    new PropertyChangedCallback(OnTransformChanged)));

            GeometryProperty = GeometryModel3D.GeometryProperty.AddOwner(
                typeof(Rectangle3D),
                new FrameworkPropertyMetadata((Geometry3D)null,
                    new PropertyChangedCallback(OnGeometryChanged)));

        }


        public Rectangle3D()
        {
            rectangleModel3D = new GeometryModel3D();

            // Create the ModelVisual3D.
            ModelVisual3D rectangleVisual3D = new ModelVisual3D();
            rectangleVisual3D.Content = rectangleModel3D;
            Children.Add(rectangleVisual3D);

            // Light 설정
            ModelVisual3D ambientLightVisual3D = new ModelVisual3D();
            ambientLightVisual3D.Content = new AmbientLight(Colors.Gray);
            Children.Add(ambientLightVisual3D);

            // Light 설정
            ModelVisual3D directionalLightVisual3D = new ModelVisual3D();
            // The light points down negative z, the same way the camera looks, so it lights the
            // rectangle's front face, whose normals point to +z.
            DirectionalLight directionalLight = new DirectionalLight(Color.FromArgb(255, 127, 127, 127),
                                                                    new Vector3D(0, 0, -1));
            directionalLight.Transform = new TranslateTransform3D(0, 0, 3);

            directionalLightVisual3D.Content = directionalLight;
            Children.Add(directionalLightVisual3D);

            // IsFolding is a plain property, not a dependency property, so it is read only in
            // ArrangeOverride; changing it takes effect on the next arrange pass.
            IsFolding = true;
        }

        public bool IsFolding { get; set; }

        public Material Material
        {
            set { SetValue(MaterialProperty, value); }
            get { return (Material)GetValue(MaterialProperty); }
        }
        public Transform3D Transform
        {
            set { SetValue(TransformProperty, value); }
            get { return (Transform3D)GetValue(TransformProperty); }
        }
        public Geometry3D Geometry
        {
            set { SetValue(GeometryProperty, value); }
            get { return (Geometry3D)GetValue(GeometryProperty); }
        }

        static void OnMaterialChanged(DependencyObject sender,
                                      DependencyPropertyChangedEventArgs e)
        {
            Rectangle3D rect3d = sender as Rectangle3D;
            rect3d.rectangleModel3D.Material = (Material)e.NewValue;
        }
        static void OnTransformChanged(DependencyObject sender,
                                       DependencyPropertyChangedEventArgs e)
        {
            Rectangle3D rect3d = sender as Rectangle3D;
            rect3d.rectangleModel3D.Transform = (Transform3D)e.NewValue;
        }
        static void OnGeometryChanged(DependencyObject sender,
                                      DependencyPropertyChangedEventArgs e)
        {
            Rectangle3D rect3d = sender as Rectangle3D;
            rect3d.rectangleModel3D.Geometry = (Geometry3D)e.NewValue;
        }


        /// <summary>
        /// Rebuilds camera and mesh on each arrange. For example, a final size of 400x200 with
        /// IsFolding gives an aspect ratio of 2; without it, the pixel overload builds corners at
        /// ±200, ±100.
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(Size finalSize)
        {
            if (IsFolding)
                ConstructMesh((finalSize.Width) / (finalSize.Height));
            else
                ConstructMesh(finalSize);

            return base.ArrangeOverride(finalSize);
        }

        void ConstructMesh(double aspectRatio)
        {
            PerspectiveCamera camera = new PerspectiveCamera();
            camera.FieldOfView = 45;
            // WPF's FieldOfView is horizontal, so placing the camera at halfWidth / tan(22°) makes
            // the half-width (aspectRatio here) fill about half of the 45-degree view. For
            // example, a ratio of 2 puts the camera at about 2 / 0.404 ≈ 4.95.
            double distance = aspectRatio / Math.Tan(22 * Math.PI / 180);
            camera.LookDirection = new Vector3D(0, 0, -1);
            camera.UpDirection = new Vector3D(0, 1, 0);
            camera.Position = new Point3D(0, 0, distance);
            this.Camera = camera;

            // Create the MeshGeometry3D.
            MeshGeometry3D mesh = new MeshGeometry3D();
            // Positions is taken off the mesh while the four corners are added and put back
            // afterwards, so the mesh sees one change instead of four.
            Point3DCollection corners = mesh.Positions;
            mesh.Positions = null;
            // Corners run top-left, top-right, bottom-right, bottom-left, with y from -1 to 1 and
            // x from -aspectRatio to aspectRatio, so the rectangle keeps the viewport's
            // proportions.
            corners.Add(new Point3D(-aspectRatio, 1, 0));
            corners.Add(new Point3D(aspectRatio, 1, 0));
            corners.Add(new Point3D(aspectRatio, -1, 0));
            corners.Add(new Point3D(-aspectRatio, -1, 0));
            mesh.Positions = corners;

            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));

            // Triangles 0-3-2 and 0-2-1 wind counter-clockwise when seen from +z, which makes them
            // front faces toward the camera.
            mesh.TriangleIndices = new Int32Collection(new int[] { 0, 3, 2, 0, 2, 1 });
            // Texture v grows downward, so (0,0) on the top-left corner keeps the material's image
            // upright and unmirrored.
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(0, 1));

            // Assigning through the dependency property fires OnGeometryChanged, which copies the
            // mesh to rectangleModel3D.
            Geometry = mesh;
        }
        void ConstructMesh(Size finalSize)
        {
            PerspectiveCamera camera = new PerspectiveCamera();
            camera.FieldOfView = 45;
            // Same camera rule in layout units; a width of 400 puts the camera at 200 / tan(22°) ≈
            // 495.
            double distance = (finalSize.Width / 2) / Math.Tan(22 * Math.PI / 180);
            camera.LookDirection = new Vector3D(0, 0, -1);
            camera.UpDirection = new Vector3D(0, 1, 0);
            camera.Position = new Point3D(0, 0, distance);
            this.Camera = camera;

            // Create the MeshGeometry3D.
            MeshGeometry3D mesh = new MeshGeometry3D();
            Point3DCollection corners = mesh.Positions;
            mesh.Positions = null;
            corners.Add(new Point3D(-finalSize.Width / 2, finalSize.Height / 2, 0));
            corners.Add(new Point3D(finalSize.Width / 2, finalSize.Height / 2, 0));
            corners.Add(new Point3D(finalSize.Width / 2, -1 * finalSize.Height / 2, 0));
            corners.Add(new Point3D(-finalSize.Width / 2, -1 * finalSize.Height / 2, 0));
            mesh.Positions = corners;

            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));
            mesh.Normals.Add(new Vector3D(0, 0, 1));

            mesh.TriangleIndices = new Int32Collection(new int[] { 0, 3, 2, 0, 2, 1 });
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(0, 1));

            Geometry = mesh;
        }
    }
}
