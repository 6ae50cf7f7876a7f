// Stands in for UXDivers Grial (UXDivers.Artina.Shared), which no registry here serves.
// The gen-1 record pages (Calendar/Conversation/JournalRecordPage) use shared:Button with Text, Style,
// CornerRadius and Clicked, all of which a Xamarin.Forms Button has.
namespace UXDivers.Artina.Shared
{
    public class Button : Xamarin.Forms.Button
    {
    }
}
