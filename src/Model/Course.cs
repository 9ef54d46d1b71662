/*
 * Course row tied to one Diplom; its name and mark are plain integer ids, not navigation
 * properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace FillBlank.Model
{
  public class Course
  {
    [Key]
    public Int32 Id { get; set; }
    public Int32 NameId { get; set; }
    public Int32 MarkId { get; set; }

    public virtual Diplom Diplom { get; set; }
  }
}
