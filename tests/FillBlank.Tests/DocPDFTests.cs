/*
 * End-to-end tests of DocPDF. Each test saves the Diplom to a PDF file, extracts its text with the
 * external pdftotext tool, and checks which strings appear. In these tests, Save's first argument
 * selects 0 for the blank, 1 for the courses and 2 for the grades. Its second argument switches to
 * the check version, which adds English captions and the Blank setting.
 */
using System;
using System.Diagnostics;
using FillBlank.Document;
using FillBlank.Model;
using FillBlank.Properties;
using FillBlank.ViewModel;
using Xunit;

namespace FillBlank.Tests
{
   public class DocPDFTests
   {
      /// <summary>
      /// xUnit builds a new class instance for each test, so every test gets its own Diplom with a
      /// unique D3.
      /// </summary>
      private readonly Diplom _dipl = new Diplom
      {
         D1 = "Государственный университет", D3 = "Петров Пётр " + Guid.NewGuid(), D2 = new DateTime(2021, 7, 1)
      };

      private static string Text(string pdf)
      {
         // The output file "-" makes pdftotext write to standard output, which is read back. The
         // path is quoted so spaces in it survive.
         var info = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
         using (var process = Process.Start(info))
         {
            return process.StandardOutput.ReadToEnd();
         }
      }

      [Fact]
      public void PrintsTheBlankAndCheckAddsTheCaptions()
      {
         // Caption is set before printing, so the blank must show this value.
         Settings.Default.Caption = "ДИПЛОМ";
         new DataService().CreateDiplom(_dipl);

         string print = Text(new DocPDF(_dipl).Save(0, false));
         Assert.Contains("ДИПЛОМ", print);
         Assert.Contains("Государственный университет", print);
         Assert.Contains(_dipl.D3, print);
         Assert.Contains("01.07.2021", print);
         // The English captions are expected only when check is true, so their absence marks the
         // plain print.
         Assert.DoesNotContain("University", print);

         string check = Text(new DocPDF(_dipl).Save(0, true));
         Assert.Contains("University", check);
         Assert.Contains("Holder", check);
         Assert.Contains(Settings.Default.Blank, check);
         Assert.Contains(_dipl.D3, check);
      }

      [Fact]
      public void PrintsTheCoursesWithNamesAndMarks()
      {
         var service = new DataService();
         var name = new CourseName { Name = "Курсовая работа " + Guid.NewGuid() };
         service.CreateCourseName(name);
         // The mark is stored as the int key of a MarkType member, and the print must show that
         // member's name.
         _dipl.Courses.Add(new Course { NameId = name.Id, MarkId = (int)MarkType.отлично });
         service.CreateDiplom(_dipl);

         string text = Text(new DocPDF(_dipl).Save(1, false));
         Assert.Contains(name.Name, text);
         Assert.Contains("отлично", text);
      }

      [Fact]
      public void PrintsTheGradesWithNamesHoursAndMarks()
      {
         var service = new DataService();
         var name = new GradeName { Name = "Философия " + Guid.NewGuid() };
         service.CreateGradeName(name);
         _dipl.Grades.Add(new Grade { NameId = name.Id, NbHours = "144", MarkId = (int)MarkType.зачтено });
         service.CreateDiplom(_dipl);

         string text = Text(new DocPDF(_dipl).Save(2, false));
         Assert.Contains(name.Name, text);
         Assert.Contains("144", text);
         Assert.Contains("зачтено", text);
      }
   }
}
