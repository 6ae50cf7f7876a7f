/*
 * Adds two plain flags, IsNew and IsUpdated, to the core info library card, so each displayed card
 * carries its new or updated state alongside its inherited data.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.Resx;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JaltaRix.Rebrand.ViewModels.Features.InfoLibrary
{
    public class InfoLibraryCardViewModel : ALRITRA.Core.Models.InfoLibrary.InfoLibraryCard
    {
        #region Properties
        public bool IsNew { get; set; }
        public bool IsUpdated { get; set; }

        #endregion
    }
}
