/*
 * Entity Framework context for the database named by the BlankDBContext connection string; the
 * empty OnModelCreating leaves the mapping of the five entity sets to conventions and annotations.
 */
using System.Data.Entity;

namespace FillBlank.Model
{
    class BlankContext : DbContext
    {
        public BlankContext()
            : base("name=BlankDBContext")
        {
        }
     
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

        }


        public DbSet<Diplom> Diploms { get; set; }
        public DbSet<Grade> Grades { get; set; }
        public DbSet<Course> Courses { get; set; }
        public DbSet<GradeName> GradeNames { get; set; }
        public DbSet<CourseName> CourseNames { get; set; }
    }
}
