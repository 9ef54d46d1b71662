/*
 * Renders one diploma page into a single A4 PDF in the temp folder and hands the file's path to
 * Process.Start. Save sets the state the drawing helpers share (the check flag, the two fonts and
 * the graphics object), moves the origin by the blank offsets, then calls Blank, Courses or
 * Grades. Those place text through Field and Line, and each call ends in Draw. Coordinates stay in
 * millimetres until Draw and the origin shift turn them into points. Course and grade names come
 * from a fresh DataService query on each render.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using FillBlank.Model;
using FillBlank.Properties;
using FillBlank.ViewModel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace FillBlank.Document
{
   /// <summary>
   /// One page of a diploma as a PDF: page 0 the blank, 1 the courses, 2 the grades.
   /// Print writes the data alone for a pre-printed blank; Check adds the captions and the blank type.
   /// Positions are in millimetres, shifted by the offsets of the settings.
   /// </summary>
   public class DocPDF
   {
      /// <summary>
      /// Points per millimetre: 72 / 25.4 is about 2.835, so x = 20 mm becomes about 56.7 pt.
      /// </summary>
      private const double Mm = 72 / 25.4;

      private readonly Diplom _dipl;
      private readonly Settings _set = Settings.Default;
      private XGraphics _gfx;
      private XFont _fntText;
      private XFont _fntData;
      /// <summary>
      /// Set by Save and read by Field, Courses and Grades, so those helpers are only meaningful
      /// during a Save call.
      /// </summary>
      private bool _check;

      public DocPDF(Diplom dipl)
      {
         _dipl = dipl;
      }

      public void Print(int page)
      {
         Process.Start(Save(page, false));
      }

      public void Check(int page)
      {
         Process.Start(Save(page, true));
      }

      /// <summary>Writes the page into the temp folder and returns the file's path.</summary>
      public string Save(int page, bool check)
      {
         // The resolver is process-wide, so it is installed once and kept for every later
         // document.
         if (GlobalFontSettings.FontResolver == null)
         {
            GlobalFontSettings.FontResolver = new DocFontResolver();
         }
         // The two fonts and the flag are reset on every Save, so one DocPDF instance can render
         // several pages in turn.
         _check = check;
         _fntText = new XFont(_set.FntText, _set.FntTextSize);
         _fntData = new XFont(_set.FntData, _set.FntDataSize);

         var doc = new PdfDocument();
         var pdfPage = doc.AddPage();
         pdfPage.Size = PageSize.A4;
         using (_gfx = XGraphics.FromPdfPage(pdfPage))
         {
            // Every later Draw position is shifted by the blank offsets, which the settings hold
            // in millimetres and which are scaled here like all other positions.
            _gfx.TranslateTransform(_set.BLeft * Mm, _set.BTop * Mm);
            if (check)
            {
               // In check mode the blank type goes at the top, 20 mm from the left and 15 mm down.
               Draw(_set.Blank, _fntText, 20, 15);
            }
            // Any page other than 0 or 1 draws grades, so page 5 renders the same as page 2.
            if (page == 0)
            {
               Blank();
            }
            else if (page == 1)
            {
               Courses();
            }
            else
            {
               Grades();
            }
         }
         // The file name depends only on the page, so saving the same page again overwrites the
         // previous file.
         string path = Path.Combine(Path.GetTempPath(), "FillBlank" + page + ".pdf");
         doc.Save(path);
         return path;
      }

      private void Blank()
      {
         Draw(_set.Caption, new XFont(_set.FntTitle, _set.FntTitleSize, XFontStyleEx.Bold), 20, 30);

         // The diploma block adds DLeft/DTop on top of the blank offsets, and the lower block adds
         // FLeft/FTop, so each block can be aligned on its own.
         Field("University", _dipl.D1, 20, 50, _set.DLeft, _set.DTop);
         Field("End of education", _dipl.D2.ToString("dd.MM.yyyy"), 150, 50, _set.DLeft, _set.DTop);
         Field("Holder", _dipl.D3, 20, 65, _set.DLeft, _set.DTop);
         Field("Programme", _dipl.D4, 20, 80, _set.DLeft, _set.DTop);
         Field("Years of full-time study", _dipl.D5, 150, 80, _set.DLeft, _set.DTop);
         Field("Competency", _dipl.D6, 20, 95, _set.DLeft, _set.DTop);
         Field("Date from", _dipl.D7D8.ToString("dd.MM.yyyy"), 20, 110, _set.DLeft, _set.DTop);
         Field("Order No", _dipl.D10D11, 80, 110, _set.DLeft, _set.DTop);
         Field("University address", _dipl.D9, 20, 125, _set.DLeft, _set.DTop);

         Field("Requirement", _dipl.F14, 20, 160, _set.FLeft, _set.FTop);
         Field("Date of delivery", _dipl.F22.ToString("dd.MM.yyyy"), 20, 175, _set.FLeft, _set.FTop);
         Field("Date filled", _dipl.F23, 20, 190, _set.FLeft, _set.FTop);
         Field("Place", _set.Place, 80, 190, _set.FLeft, _set.FTop);
         Field("Reg. No", _dipl.F26, 20, 205, _set.FLeft, _set.FTop);
         Field("Factory No", _dipl.F30, 80, 205, _set.FLeft, _set.FTop);
      }

      private void Courses()
      {
         var names = new DataService().GetCourseNames();
         if (_check)
         {
            Line(0, "No", "Course", null, "Mark", _fntText);
         }
         int i = 0;
         foreach (var c in _dipl.Courses)
         {
            i++;
            // Rows are numbered from 1. A course whose NameId has no match gets a null name, which
            // Draw skips. A MarkId outside MarkType prints as its number.
            Line(i, i.ToString(), names.FirstOrDefault(n => n.Id == c.NameId)?.Name, null, ((MarkType)c.MarkId).ToString(), _fntData);
         }
      }

      private void Grades()
      {
         var names = new DataService().GetGradeNames();
         if (_check)
         {
            Line(0, "No", "Grade", "Hours", "Mark", _fntText);
         }
         int i = 0;
         foreach (var g in _dipl.Grades)
         {
            i++;
            // The grade's hours go into the third column, which the course rows leave empty by
            // passing null.
            Line(i, i.ToString(), names.FirstOrDefault(n => n.Id == g.NameId)?.Name, g.NbHours, ((MarkType)g.MarkId).ToString(), _fntData);
         }
      }

      private void Field(string caption, string value, double x, double y, int left, int top)
      {
         if (_check)
         {
            // The caption sits 5 mm above its value, for example at y = 45 for a value at y = 50
            // before the block offsets.
            Draw(caption, _fntText, x + left, y + top - 5);
         }
         Draw(value, _fntData, x + left, y + top);
      }

      private void Line(int row, string number, string name, string hours, string mark, XFont font)
      {
         // The header row 0 is at 30 mm, and each data row is 7 mm lower: row 1 at 37 mm, row 3 at
         // 51 mm.
         double y = 30 + 7 * row;
         Draw(number, font, 20, y);
         Draw(name, font, 30, y);
         Draw(hours, font, 140, y);
         Draw(mark, font, 160, y);
      }

      private void Draw(string text, XFont font, double x, double y)
      {
         // Null or empty texts are skipped, so a missing value leaves its place blank instead of
         // failing.
         if (!string.IsNullOrEmpty(text))
         {
            _gfx.DrawString(text, font, XBrushes.Black, x * Mm, y * Mm);
         }
      }
   }
}
