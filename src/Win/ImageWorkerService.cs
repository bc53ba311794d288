using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.Win
{
	/// <summary>
	/// Supplies the glyph images embedded in the library and recolours images.
	/// </summary>
	internal class ImageWorkerService
	{
		private static readonly Dictionary<string, Image> s_images = new Dictionary<string, Image>();

		/// <summary>
		/// Returns an embedded image by its file name ("ArrowUp.png"; the extension may be
		/// left out), or null when there is none. The image is shared: do not dispose it.
		/// </summary>
		public static Image GetImageFromResource(string name)
		{
			if (!Path.HasExtension(name))
				name += ".png";
			Image img;
			lock (s_images)
			{
				if (!s_images.TryGetValue(name, out img))
				{
					using (Stream s = typeof(ImageWorkerService).Assembly.GetManifestResourceStream(name))
					using (Image loaded = s == null ? null : Image.FromStream(s))
						img = loaded == null ? null : new Bitmap(loaded);
					s_images[name] = img;
				}
			}
			return img;
		}

		/// <summary>Returns an embedded glyph ("DropDown", "RemoveButton") painted in a colour.</summary>
		public Image GetColoredImage(string resourceName, Color color) => GetColoredImage(GetImageFromResource(resourceName), color);

		/// <summary>Returns a copy of an image painted in a colour: each pixel takes the colour and keeps its own opacity.</summary>
		public Image GetColoredImage(Image image, Color color)
		{
			if (image == null)
				return null;
			var src = new Bitmap(image);
			var dst = new Bitmap(src.Width, src.Height);
			for (int y = 0; y < src.Height; y++)
				for (int x = 0; x < src.Width; x++)
					dst.SetPixel(x, y, Color.FromArgb(src.GetPixel(x, y).A * color.A / 255, color));
			src.Dispose();
			return dst;
		}
	}
}
