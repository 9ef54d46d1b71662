/*
 * Grade row tied to one Diplom, with integer name and mark ids and the hour count stored as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace FillBlank.Model
{
  public class Grade
  {
    [Key]
    public Int32 Id { get; set; }
    public Int32 NameId { get; set; }
    public String NbHours { get; set; }
    public Int32 MarkId { get; set; }

    public Diplom Diplom { get; set; }
  }
}
