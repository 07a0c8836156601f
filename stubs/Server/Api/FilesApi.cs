// Stand-in for the marketplace's file storage: uploads kept in memory, served back by URL.
using LanvaTix.Customer.Web.Shared.Models.Api;

namespace StubServer.Api
{
    public static class FilesApi
    {
        public static void MapFilesApi(this WebApplication app)
        {
            app.MapPost("api/upload", async (IFormFile file, Store store) =>
            {
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                var extension = Path.GetExtension(file.FileName);
                var contentType = string.IsNullOrWhiteSpace(file.ContentType) ? "application/octet-stream" : file.ContentType;
                var saved = store.SaveFile(extension, contentType, stream.ToArray());
                return new UploadResultModel { Name = saved.Name, Url = Store.FileUrl(saved.Name) };
            }).RequireAuthorization().DisableAntiforgery();

            app.MapGet("api/files/{name}", (string name, Store store) =>
            {
                var file = store.Files.FirstOrDefault(f => f.Name == name);
                return file == null ? Results.NotFound() : Results.File(file.Bytes, file.ContentType);
            });
        }
    }
}
