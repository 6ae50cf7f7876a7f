/*
 * Queue payload naming a vault item's blob and the width and height for its thumbnail.
 */
namespace ALRITRA.Core.Models.Vault
{
	public class VaultThumbMessage{
		public int ItemID { get; set; }

		public string BlobName { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
	}
}
