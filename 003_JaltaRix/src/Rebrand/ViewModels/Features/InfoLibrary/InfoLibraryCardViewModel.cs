using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using PanCardView.Processors;
using JaltaRix.bindings.Commands;
using JaltaRix.Views.ViewContainers.Rebrand.Main;
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.bindings;
using JaltaRix.Resx;
using ALRITRA.Core.Auth;
using JaltaRix.Logic.ServiceLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ALRITRA.Core.DTOs.Common.Enum;
using ALRITRA.Core.Logger;
using XFRightNavComponent;

namespace JaltaRix.Rebrand.ViewModels.Features.InfoLibrary
{
    /// <summary>
    /// Extends the library card with the New and Updated flags shown on it.
    /// </summary>
    public class InfoLibraryCardViewModel : ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard
    {
        #region Properties
        public bool IsNew { get; set; }
        public bool IsUpdated { get; set; }

        #endregion
    }
}
