/*
 * Contract for loading, creating, updating and deleting Diplom, GradeName and CourseName records,
 * returned as ObservableCollections so bound views see additions and removals; Grade and Course
 * can only be deleted through it.
 */
using System.Collections.ObjectModel;

namespace FillBlank.Model
{
   public interface IDataService
   {
      ObservableCollection<Diplom> GetDiploms();
      int CreateDiplom(Diplom dpl);
      int UpdateDiplom(Diplom dpl);
      int DeleteDiplom(Diplom dpl);

      ObservableCollection<GradeName> GetGradeNames();
      int CreateGradeName(GradeName spl);
      int UpdateGradeName(GradeName spl);
      int DeleteGradeName(GradeName spl);

      int DeleteGrade(Grade grd);
      int DeleteCourse(Course crs);

      ObservableCollection<CourseName> GetCourseNames();
      int CreateCourseName(CourseName spl);
      int UpdateCourseName(CourseName spl);
      int DeleteCourseName(CourseName spl);
   }
}
