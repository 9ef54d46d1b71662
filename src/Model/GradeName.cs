/*
 * Data record with an annotated Id key and a required Name.
 */
using System.ComponentModel.DataAnnotations;

namespace FillBlank.Model
{
   public class GradeName
   {
      [Key]
      public int Id { get; set; }
      [Required]
      public string Name { get; set; }
   }
}
