/*
 * Carries an edit to an existing card: its required ItemID plus the same tab, sharing, title,
 * description and field rules as card creation. Each field also carries its own required ItemID
 * and CardID, alongside content of at most 75 characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.InfoLibrary;

namespace ALRITRA.Core.DTOs.InfoLibrary.Requests
{
    public class EditCardRequest
    {
        [Required]
        public int? ItemID { get; set; }
        [Required]
        public int? TabID { get; set; }
        [Required]
        public bool? Shared { get; set; }
        [Required]
        [MaxLength(75, ErrorMessage = "Card title cannot exceed {1} characters.")]
        public string Title { get; set; }
        [MaxLength(500, ErrorMessage = "Card description cannot exceed {1} characters.")]
        public string Description { get; set; }
        public List<EditFieldRequest> Fields { get; set; }
    }

    public class EditFieldRequest
    {
        /// <summary>
        /// Nullable, so [Required] rejects an omitted ID rather than accepting a default of 0.
        /// </summary>
        [Required]
        public int? ItemID { get; set; }
        [Required]
        public int? CardID { get; set; }
        [Required]
        [MaxLength(75, ErrorMessage = "Field content cannot exceed {1} characters.")]
        public string Content { get; set; }
        /// <summary>
        /// Not required; an omitted type binds to the enum's zero value.
        /// </summary>
        public InfoLibraryFieldType Type { get; set; }
    }
}
