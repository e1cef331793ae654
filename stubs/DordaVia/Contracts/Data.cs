// Stand-in for the DordaVia back-office service client library: the contract types of DordaVia.Contracts.Data.
namespace DordaVia.Contracts.Data
{
    public enum StatusCode
    {
        UnknownError = 1,
        GenericError = 2,
        OmniException = 3,
        NetworkError = 4,
        CommunicationError = 5,
        DeviceFailure = 6,
        ItemNotFound = 1100,
        ReceiptIdExists = 1610,
        TransactionNotFound = 1625
    }

    public class ImageSize
    {
        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class ImageView
    {
        public string Id { get; set; }
        public string Image { get; set; }
    }
}

namespace DordaVia.Contracts.Data
{
    /// <summary>
    /// A replicated row: Del marks a deleted row, Rv is the back office's replication counter when the row last changed.
    /// </summary>
    public abstract class ReplRow
    {
        public bool Del { get; set; }
        public long Rv { get; set; }
    }

    public abstract class ReplResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
    }
}
