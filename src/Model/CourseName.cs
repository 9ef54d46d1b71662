/*
 * Lookup row holding one required course name under an integer key.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace FillBlank.Model
{
  public class CourseName
  {
    [Key]
    public Int32 Id { get; set; }
    [Required]
    public String Name { get; set; }
  }
}
