namespace eldetra.Shared.Models
{
    /// <summary>
    /// An uploaded CSR: its subject as text and the DER request it came from.
    /// </summary>
    public class CSRInfoModel
    {
        public string SubjectName { get; set; } = string.Empty;

        public byte[] CSRBytes { get; set; } = [];
    }
}
