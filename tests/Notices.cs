using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace QuadaRo.Domain.OX.Managed.Tests
{
    /// <summary>
    /// Test helpers: records change notices and walks a model's property objects.
    /// </summary>
    internal static class Notices
    {
        public static List<string> Record(INotifyPropertyChanged source)
        {
            List<string> names = new List<string>();
            source.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            return names;
        }

        /// <summary>
        /// The model's SimpleValueProperty, SimpleValuePropertyEx and SimpleClassProperty members, by name.
        /// </summary>
        public static IEnumerable<(string Name, Model Field)> Fields(Model model)
        {
            return model.GetType().GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.Name.StartsWith("Simple"))
                .Select(p => (p.Name, (Model)p.GetValue(model)))
                .ToList();
        }

        public static object ValueOf(Model field)
        {
            return field.GetType().GetProperty("Value").GetValue(field);
        }

        public static void SetValue(Model field, string name)
        {
            PropertyInfo value = field.GetType().GetProperty("Value");
            value.SetValue(field, Sample(value.PropertyType, name));
        }

        /// <summary>
        /// Sets each field's Enable, then its value, and gives the names the model raised for each.
        /// </summary>
        public static List<(string Name, List<string> Raised)> RaisedByEachField(Model model)
        {
            List<(string Name, List<string> Raised)> raised = new List<(string Name, List<string> Raised)>();
            List<string> names = Record(model);
            foreach ((string name, Model field) in Fields(model))
            {
                names.Clear();
                field.GetType().GetProperty("Enable").SetValue(field, true);
                SetValue(field, name);
                raised.Add((name, names.ToList()));
            }
            return raised;
        }

        /// <summary>
        /// A value of type t that differs from the type's default and from the defaults of 1.
        /// </summary>
        public static object Sample(Type t, string name)
        {
            if (t == typeof(string))
                return name;
            if (t == typeof(Price))
                return new Price { Value = 7 };
            if (t == typeof(bool))
                return true;
            if (t == typeof(DateTime))
                return new DateTime(2030, 1, 2);
            if (t.IsEnum)
                return Enum.ToObject(t, 1);
            return Convert.ChangeType(7, t);
        }
    }
}
