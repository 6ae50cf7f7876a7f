/*
 * Carries one library card with its tab name, owner, sharing flag, timestamps and field entries,
 * and implements IInfoLibraryCardDto.
 */
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.DTOs.InfoLibrary
{
    public class InfoLibraryCardDto : IInfoLibraryCardDto
    {
        public int ItemID { get; set; }
        public int TabID { get; set; }
        public int UserID { get; set; }
        public bool Shared { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
        /// <summary>
        /// UpdatedWhen and ViewedWhen are nullable, so they can be empty while CreatedWhen, a
        /// non-nullable value, always holds something.
        /// </summary>
        public DateTimeOffset? UpdatedWhen { get; set; }
        public DateTimeOffset? ViewedWhen { get; set; }
        /// <summary>
        /// Fields has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<InfoLibraryFieldDto> Fields { get; set; }
        public string TabName { get; set; }
    }
}
