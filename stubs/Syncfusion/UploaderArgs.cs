// Stand-in for Syncfusion.Blazor: the event arguments of SfUploader that the pages read.
namespace Syncfusion.Blazor.Inputs
{
    /// <summary>
    /// A file the uploader picked. Type is the bare extension ("png"), as the real uploader reports it.
    /// </summary>
    public class FileInfo
    {
        public string Name { get; set; } = string.Empty;

        public double Size { get; set; }

        public string Type { get; set; } = string.Empty;
    }

    /// <summary>
    /// Raised before the files are read; setting Cancel drops them.
    /// </summary>
    public class SelectedEventArgs
    {
        public List<FileInfo> FilesData { get; set; } = new();

        public bool Cancel { get; set; }
    }

    public class UploadFiles
    {
        public MemoryStream Stream { get; set; } = new();

        public FileInfo FileInfo { get; set; } = new();
    }

    /// <summary>
    /// Raised with the content of the files once they are read.
    /// </summary>
    public class UploadChangeEventArgs
    {
        public List<UploadFiles> Files { get; set; } = new();
    }
}
