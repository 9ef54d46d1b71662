/*
 * Tests of DataService that write through one instance and then check the result through a new
 * DataService query. They cover creating, updating and deleting a Diplom with its Grade and Course
 * rows, refusing a diplom whose D1 is null, and the full cycle for Grade and Course names. Each
 * diplom and name gets a Guid suffix, so rows left by earlier runs never match the rows under
 * test.
 */
using System;
using System.Data.Entity.Validation;
using System.Linq;
using FillBlank.Model;
using Xunit;

namespace FillBlank.Tests
{
   public class DataServiceTests
   {
      /// <summary>
      /// Builds an unsaved Diplom with one Grade and one Course. The Guid appended to D3 keeps it
      /// distinct from other diploms, which Reread relies on.
      /// </summary>
      private static Diplom NewDiplom(string d3)
      {
         var dpl = new Diplom { D1 = "University", D3 = d3 + " " + Guid.NewGuid(), D2 = DateTime.Today };
         dpl.Grades.Add(new Grade { NameId = 1, NbHours = "72", MarkId = 6 });
         dpl.Courses.Add(new Course { NameId = 2, MarkId = 5 });
         return dpl;
      }

      /// <summary>
      /// Queries through a new DataService so the check does not reuse the caller's instance. It
      /// returns null when no diplom has that D3 and throws if more than one does.
      /// </summary>
      private static Diplom Reread(Diplom dpl)
      {
         return new DataService().GetDiploms().SingleOrDefault(d => d.D3 == dpl.D3);
      }

      [Fact]
      public void ListsASavedDiplomWithItsRows()
      {
         var dpl = NewDiplom("List");
         new DataService().CreateDiplom(dpl);

         var found = Reread(dpl);
         Assert.Equal("72", found.Grades.Single().NbHours);
         Assert.Equal(5, found.Courses.Single().MarkId);
      }

      [Fact]
      public void SavesANewDiplomThenItsChangesAndNewRows()
      {
         var service = new DataService();
         var dpl = NewDiplom("Иванов Иван Иванович");
         dpl.D7D8 = new DateTime(2020, 6, 30);
         // CreateDiplom returns the new key, which must be nonzero. It is kept in Id so it can be
         // compared with the reread row's Id below.
         dpl.Id = service.CreateDiplom(dpl);
         Assert.NotEqual(0, dpl.Id);

         dpl.D4 = "Прикладная математика";
         // The second grade is added after the first save, so the update must insert a new row as
         // well as change D4.
         dpl.Grades.Add(new Grade { NameId = 3, NbHours = "36", MarkId = 3 });
         service.UpdateDiplom(dpl);

         var found = Reread(dpl);
         Assert.Equal(dpl.Id, found.Id);
         Assert.Equal("Прикладная математика", found.D4);
         Assert.Equal(new DateTime(2020, 6, 30), found.D7D8);
         // NbHours is a string, so the values are sorted to give a fixed order: "36" before "72".
         Assert.Equal(new[] { "36", "72" }, found.Grades.Select(g => g.NbHours).OrderBy(h => h));
      }

      [Fact]
      public void RefusesADiplomWithoutUniversityAndWritesNothing()
      {
         var dpl = NewDiplom("NoUniversity");
         // With D1 null, creation must fail with an Entity Framework validation error. Reread then
         // returning null shows that nothing was written.
         dpl.D1 = null;

         Assert.Throws<DbEntityValidationException>(() => new DataService().CreateDiplom(dpl));
         Assert.Null(Reread(dpl));
      }

      [Fact]
      public void DeletesADiplomWithItsRows()
      {
         var service = new DataService();
         var dpl = NewDiplom("Delete");
         service.CreateDiplom(dpl);
         // The row ids are read after CreateDiplom, so the test expects it to fill in the keys of
         // the added Grade and Course.
         int gradeId = dpl.Grades.Single().Id;
         int courseId = dpl.Courses.Single().Id;

         service.DeleteDiplom(dpl);

         Assert.Null(Reread(dpl));
         var all = new DataService().GetDiploms();
         Assert.DoesNotContain(all.SelectMany(d => d.Grades), g => g.Id == gradeId);
         Assert.DoesNotContain(all.SelectMany(d => d.Courses), c => c.Id == courseId);
      }

      [Fact]
      public void DeletesOneGradeAndOneCourseRow()
      {
         var service = new DataService();
         var dpl = NewDiplom("DeleteRow");
         service.CreateDiplom(dpl);
         // Rows are deleted from this loaded copy. Both its own collections and a fresh reread
         // must end up empty.
         var loaded = service.GetDiploms().Single(d => d.Id == dpl.Id);

         service.DeleteGrade(loaded.Grades.Single());
         service.DeleteCourse(loaded.Courses.Single());

         Assert.Empty(loaded.Grades);
         Assert.Empty(loaded.Courses);
         var found = Reread(dpl);
         Assert.Empty(found.Grades);
         Assert.Empty(found.Courses);
      }

      [Fact]
      public void CreatesUpdatesAndDeletesGradeAndCourseNames()
      {
         var service = new DataService();
         var grade = new GradeName { Name = "Математика " + Guid.NewGuid() };
         var course = new CourseName { Name = "Курсовая " + Guid.NewGuid() };
         // The returned keys must be nonzero. The Id properties are then used below, so creation
         // must also set them on the objects.
         Assert.NotEqual(0, service.CreateGradeName(grade));
         Assert.NotEqual(0, service.CreateCourseName(course));

         grade.Name += " II";
         course.Name += " II";
         service.UpdateGradeName(grade);
         service.UpdateCourseName(course);
         Assert.Equal(grade.Name, new DataService().GetGradeNames().Single(n => n.Id == grade.Id).Name);
         Assert.Equal(course.Name, new DataService().GetCourseNames().Single(n => n.Id == course.Id).Name);

         service.DeleteGradeName(grade);
         service.DeleteCourseName(course);
         Assert.DoesNotContain(new DataService().GetGradeNames(), n => n.Id == grade.Id);
         Assert.DoesNotContain(new DataService().GetCourseNames(), n => n.Id == course.Id);
      }
   }
}
