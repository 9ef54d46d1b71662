using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace FillBlank.Document
{
   /// <summary>
   /// Finds the font files of the families that the settings dialog offers:
   /// Windows' own fonts, else the metric-compatible Liberation fonts.
   /// </summary>
   internal class DocFontResolver : IFontResolver
   {
      // Windows regular, Windows bold, Liberation regular, Liberation bold
      private static readonly Dictionary<string, string[]> Files = new Dictionary<string, string[]>
      {
         { "Times New Roman", new[] { "times", "timesbd", "LiberationSerif-Regular", "LiberationSerif-Bold" } },
         { "Arial", new[] { "arial", "arialbd", "LiberationSans-Regular", "LiberationSans-Bold" } },
         { "Courier New", new[] { "cour", "courbd", "LiberationMono-Regular", "LiberationMono-Bold" } }
      };

      public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
      {
         string[] files;
         if (!Files.TryGetValue(familyName, out files)) return null;
         bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
         string folder = windows ? Environment.GetFolderPath(Environment.SpecialFolder.Fonts) : "/usr/share/fonts/truetype/liberation";
         return new FontResolverInfo(Path.Combine(folder, files[(windows ? 0 : 2) + (bold ? 1 : 0)] + ".ttf"));
      }

      public byte[] GetFont(string faceName)
      {
         return File.ReadAllBytes(faceName);
      }
   }
}
