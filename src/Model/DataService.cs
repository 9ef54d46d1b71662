/*
 * Gives the view models read and write access to diplomas, their courses and grades, and the grade
 * and course name lists through one Entity Framework context per instance. Reads return new
 * ObservableCollections filled from the current tables. Create methods add the entity and save at
 * once. Update methods only save, so they persist whatever changes this instance's context is
 * tracking.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace FillBlank.Model
{
   public class DataService : IDataService
   {
      /// <summary>
      /// Entities are tracked only by the context of the instance that loaded them, so an edit
      /// saves only through that same instance.
      /// </summary>
      private readonly BlankContext _context = new BlankContext();

      public ObservableCollection<Diplom> GetDiploms()
      {
         return new ObservableCollection<Diplom>(_context.Diploms.ToList());
      }

      public int CreateDiplom(Diplom dpl)
      {
         _context.Diploms.Add(dpl);
         _context.SaveChanges();
         // SaveChanges fills in the key generated by the database, so the returned Id is the new
         // row's.
         return dpl.Id;
      }

      public int UpdateDiplom(Diplom dpl)
      {
         // The argument is not used: SaveChanges writes every pending change in the context and
         // returns the number of rows affected.
         return _context.SaveChanges();
      }

      public int DeleteDiplom(Diplom dpl)
      {
         // The diploma's grades and courses are removed before the diploma itself. ToList copies
         // each collection first, so the removal is not enumerating a collection that it can
         // change.
         _context.Grades.RemoveRange(dpl.Grades.ToList());
         _context.Courses.RemoveRange(dpl.Courses.ToList());
         _context.Diploms.Remove(dpl);
         return _context.SaveChanges();
      }

      public ObservableCollection<GradeName> GetGradeNames()
      {
         return new ObservableCollection<GradeName>(_context.GradeNames.ToList());
      }

      public int CreateGradeName(GradeName spl)
      {
         _context.GradeNames.Add(spl);
         _context.SaveChanges();
         return spl.Id;
      }

      public int UpdateGradeName(GradeName spl)
      {
         return _context.SaveChanges();
      }

      public int DeleteGradeName(GradeName spl)
      {
         _context.GradeNames.Remove(spl);
         return _context.SaveChanges();
      }

      public int DeleteGrade(Grade grd)
      {
         _context.Grades.Remove(grd);
         return _context.SaveChanges();
      }

      public int DeleteCourse(Course crs)
      {
         _context.Courses.Remove(crs);
         return _context.SaveChanges();
      }

      public ObservableCollection<CourseName> GetCourseNames()
      {
         return new ObservableCollection<CourseName>(_context.CourseNames.ToList());
      }

      public int CreateCourseName(CourseName spl)
      {
         _context.CourseNames.Add(spl);
         _context.SaveChanges();
         return spl.Id;
      }

      public int UpdateCourseName(CourseName spl)
      {
         return _context.SaveChanges();
      }

      public int DeleteCourseName(CourseName spl)
      {
         _context.CourseNames.Remove(spl);
         return _context.SaveChanges();
      }
   }
}
