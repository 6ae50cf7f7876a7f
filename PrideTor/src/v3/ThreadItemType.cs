/*
 * Four thread item kinds; no member is 0, so default matches none.
 */
namespace PrideTor.v3
{
    public enum ThreadItemType
    {
        Reply = 1,
        ThreadViewEvent = 2,
        AttachmentViewEvent = 3,
        Attachment = 4
    }
}
