namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    /// <summary>
    /// The file types an upload accepts, as bare extensions (the form the uploader reports).
    /// </summary>
    public static class FileRules
    {
        public static readonly string[] FileTypesImages = { "png", "jpg", "jpeg", "gif", "webp" };

        public static IEnumerable<string> FileTypesAll => FileTypesImages;

        public static string FileTypesImagesString => string.Join(", ", FileTypesImages.Select(a => "." + a));
    }
}
