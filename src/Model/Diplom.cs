using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace FillBlank.Model
{
  public class Diplom
  {
    /// <summary>
    /// The collections are created up front so a new diploma can take grades and courses before it
    /// is saved.
    /// </summary>
    public Diplom()
    {
      Grades = new ObservableCollection<Grade>();
      Courses = new ObservableCollection<Course>();
    }

    [Key]
    public Int32 Id { get; set; }

    [Required]
    public String D1 { get; set; }     //University name
    /// <summary>
    /// This is a non-nullable DateTime, so Required always passes, and an unset value stays
    /// DateTime.MinValue.
    /// </summary>
    [Required]
    public DateTime D2 { get; set; }   //End Date of education
    [Required]
    public String D3 { get; set; }     //Degree or qualification
    public String D4 { get; set; }     //Academic Programme
    public String D5 { get; set; }     //К-Во лет дневной формы обуч
    public String D6 { get; set; }     //Название учебной специалности
    public DateTime D7D8 { get; set; } //Дата приказа об отчислении
    public String D9 { get; set; }     //Асдреса ВУЗа и города сокр.
    public String D10D11 { get; set; } //Номер приказа об отчислении
    public DateTime F22 { get; set; }  //Дата решения ЭГ о присвоении
    public String F23 { get; set; }    //Дата бланка заполнения
    public String F26 { get; set; }    //Код бланка
    public String F30 { get; set; }    //Factory number
    public String F14 { get; set; }    //Demand about industor

    /// <summary>
    /// These are virtual so Entity Framework can lazy-load and change-track the child rows through
    /// proxies.
    /// </summary>
    public virtual ObservableCollection<Grade> Grades { get; set; }
    public virtual ObservableCollection<Course> Courses { get; set; }
  }
}
