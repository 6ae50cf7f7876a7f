/*
 * Image subclass that adds no properties or behaviour to the base Image.
 */
using FFImageLoading.Forms;
using JaltaRix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Controls.Simples.Images
{
    public class TPFeaturedImage : Image
    {
        public TPFeaturedImage()
        {
        }
    }
}
