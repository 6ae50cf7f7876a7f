/*
 * Carries the data for creating a card: its tab, whether it is shared, a required title of up to
 * 75 characters, an optional description of up to 500, and an optional list of fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class CreateCardRequest
    {
        /// <summary>
        /// Nullable, so [Required] rejects a missing value; a plain int would default to 0 and
        /// always pass.
        /// </summary>
        [Required]
        public int? TabID { get; set; }
        [Required]
        public bool? Shared { get; set; }
        [Required]
        [MaxLength(75, ErrorMessage = "Card title cannot exceed {1} characters.")]
        public string Title { get; set; }
        [MaxLength(500, ErrorMessage = "Card description cannot exceed {1} characters.")]
        public string Description { get; set; }
        public List<CreateFieldRequest> Fields { get; set; }
    }

    public class CreateFieldRequest
    {
        [Required]
        [MaxLength(75, ErrorMessage = "Field content cannot exceed {1} characters.")]
        public string Content { get; set; }
        /// <summary>
        /// Not required; an omitted type binds to the enum's zero value.
        /// </summary>
        public InfoLibraryFieldType Type { get; set; }
    }
}
