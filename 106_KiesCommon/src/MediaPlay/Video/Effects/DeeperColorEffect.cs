/*
 * Defines a WPF pixel-shader effect that loads its compiled shader from this assembly's resources
 * and feeds its Input brush to that shader.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Kies.Common.MediaPlay.Video.Effects
{
    public class DeeperColorEffect : ShaderEffect
    {

        /// <summary>
        /// Sampler register 0 binds the Input brush to the shader's first sampler, which WPF fills
        /// with the rendered element when the effect is applied.
        /// </summary>
        public static DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(DeeperColorEffect), 0);

        private static string m_assemblyShortName;


        public DeeperColorEffect()
        {
            // The pack URI needs the assembly's short name, so the shader file must sit at
            // Effects/DeeperColor.ps inside this same assembly.
            Uri pixelShaderUri = new Uri("pack://application:,,,/" + AssemblyShortName + ";component/Effects/DeeperColor.ps");
            this.PixelShader = new PixelShader() { UriSource = pixelShaderUri };

            // Pushes the current Input value to the shader once, so the sampler is bound before
            // the first render.
            UpdateShaderValue(InputProperty);          
        }


        private static string AssemblyShortName
        {
            get
            {
                if (m_assemblyShortName == null)
                {
                    Assembly a = typeof(DeeperColorEffect).Assembly;

                    // Pull out the short name.
                    m_assemblyShortName = a.ToString().Split(',')[0];
                }

                return m_assemblyShortName;
            }
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }
    }
}
