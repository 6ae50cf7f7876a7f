using JaltaRix.Rebrand.Xaml;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Templates
{
  #region Using Directives

  using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
  using Xamarin.Forms.Xaml;
  using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

  #endregion

  /// <summary>
  /// Components xaml file.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CoparentPhoneCallTemplate : ViewCell
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CoparentPhoneCallTemplate"></see> class.
    /// </summary>
    public CoparentPhoneCallTemplate()
    {
      // Builds the cell's views from compiled XAML; x:DataType makes the DisplayDateTime binding
      // resolve against ChatPageCollectionViewModel at build time.
      InitializeComponent();
    }
  }
}
