namespace ALRITRA.Core.Models.InfoLibrary
{
    /// <summary>
    /// Field kinds of an info library card under the names the screens use; each name of a kind has the same value.
    /// </summary>
    public enum InfoLibraryFieldType
    {
        Name = 0,
        Phone = 1,
        Email = 2,
        Address = 3,
        City = 4,
        State = 5,
        Zip = 6,
        StreetLine2 = 7,
        KeyInformationAbout = 8,
        Employer = 9,
        Doctor = 10,
        EmergencyContact = 11,
        FullName = Name,
        PhoneNumber = Phone,
        EmailAddress = Email,
        StreetAddress = Address,
        ZipCode = Zip,
        PostCode = Zip
    }
}
