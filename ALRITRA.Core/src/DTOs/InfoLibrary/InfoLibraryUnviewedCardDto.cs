/*
 * Holds the same card header as InfoLibraryCardDto, without Description and Fields, and implements
 * the same IInfoLibraryCardDto interface, so either type can be handled through it.
 */
using System;

namespace ALRITRA.Core.DTOs.InfoLibrary
{
    public class InfoLibraryUnviewedCardDto : IInfoLibraryCardDto
    {
        public int ItemID { get; set; }
        public int TabID { get; set; }
        public int UserID { get; set; }
        public bool Shared { get; set; }
        public string Title { get; set; }
        public DateTimeOffset CreatedWhen { get; set; }
        public DateTimeOffset? UpdatedWhen { get; set; }
        public DateTimeOffset? ViewedWhen { get; set; }
        public string TabName { get; set; }
    }
}
