// Part of the stand-in for the game's account/social server: the invite QR images (in place of the outside QR service).
using QRCoder;

namespace GameServer
{
    /// <summary>
    /// GET /qr?size=N&amp;data=TEXT answers a PNG of TEXT's QR code, N pixels a module (default 8).
    /// The outside service's own form, GET /?app=qr.get&amp;size=N&amp;data=TEXT, is answered the same.
    /// </summary>
    public class QrApi
    {
        public QrApi(Server server)
        {
            server.RouteImage("qr", Draw);
        }

        public static byte[] Draw(Request req)
        {
            string data = req.Str("data");
            if (data.Length == 0)
            {
                return null;
            }
            int size = req.Int("size", 8);
            if (size < 1 || size > 40)
            {
                size = 8;
            }
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData code = generator.CreateQrCode(data, QRCodeGenerator.ECCLevel.L))
            {
                return new PngByteQRCode(code).GetGraphic(size);
            }
        }
    }
}
