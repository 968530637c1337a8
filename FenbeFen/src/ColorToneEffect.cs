/*
 * Wraps a caller-supplied pixel shader as a WPF effect that uses one color constant, picked by a
 * time code. The constructor sends the input sampler to register zero, then pushes either the
 * sunset or the night color. Both color properties write shader register three, so only the one
 * the constructor updates reaches the shader.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace FenbeFen
{
    public class ColorToneEffect : ShaderEffect
    {
        public ColorToneEffect(PixelShader pixelShader, int timeCode)
        {
            this.PixelShader = pixelShader;

            // Update each DependencyProperty that's registered with a shader register. This
            // is needed to ensure the shader gets sent the proper default value.
            UpdateShaderValue(InputProperty);

            // Time codes other than 1 and 2 push no color, so this constructor leaves register
            // three unset.
            if(timeCode==1)
            {
                UpdateShaderValue(SunsetColorProperty);
            }
            if (timeCode == 2)
            {
                UpdateShaderValue(NightColorProperty);
            }
        }

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(ColorToneEffect), 0);

        /// <summary>
        /// Opaque red is the default, and its change callback writes shader constant register c3.
        /// </summary>
        public static readonly DependencyProperty SunsetColorProperty =
            DependencyProperty.Register("SunsetColor", typeof(Color), typeof(ColorToneEffect),
                                        new UIPropertyMetadata(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00),
                                                               PixelShaderConstantCallback(3)));

        public static readonly DependencyProperty NightColorProperty =
            DependencyProperty.Register("NightColor", typeof(Color), typeof(ColorToneEffect),
                                        new UIPropertyMetadata(Color.FromArgb(0xFF, 0x00, 0x4C, 0x99),
                                                               PixelShaderConstantCallback(3)));

    }
}
