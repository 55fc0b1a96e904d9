using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Obremex.Tests
{
    /// <summary>
    /// The plain save / get / delete of every generated BLL ("the rest"): insert, find, update, read back,
    /// delete, for each table, with every column filled.
    /// </summary>
    [Collection("db")]
    public class CrudTests
    {
        [Fact]
        public void EveryBll_SaveGetDelete()
        {
            // Picks the BLL types in .BLL.Dummy namespaces that have a Save method.
            var blls = typeof(Obremex.Framework.BLL.User).Assembly.GetTypes()
                .Where(t => t.Namespace != null && t.Namespace.EndsWith(".BLL.Dummy") && t.GetMethod("Save") != null).ToList();
            // The lower bound of 40 catches a filter that matches too few types, and the message
            // shows the count.
            Assert.True(blls.Count >= 40, blls.Count.ToString());
            // Every type is tried, so one run names all the failing types.
            var failed = blls.Where(t => !SaveGetDelete(t)).Select(t => t.FullName).ToList();
            Assert.Empty(failed);
        }

        private static bool SaveGetDelete(Type bll)
        {
            Type modelType = bll.GetMethod("Save").GetParameters()[0].ParameterType;
            object model = Activator.CreateInstance(modelType);
            // 08:00 today has no fractional seconds, so a read-back time compares exactly.
            DateTime when = DateTime.Today.AddHours(8);
            foreach (PropertyInfo p in modelType.GetProperties().Where(p => p.CanWrite && p.Name != "ID"))
            {
                Type t = p.PropertyType;
                // ID is left unset so the database assigns it, and properties of other types stay
                // null.
                p.SetValue(model, t == typeof(string) ? "v" : t == typeof(int) ? 1 : t == typeof(decimal) ? 2.5m
                    : t == typeof(long) ? 3L : t == typeof(DateTime) ? (object)when : null);
            }
            Func<string, object[], object> call = (name, args) => bll.GetMethod(name, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);

            if (!(bool)call("Save", new[] { model })) return false;
            PropertyInfo idOf = modelType.GetProperty("ID");
            // The saved row is taken to be the one with the highest ID.
            object saved = ((IEnumerable)call("GetAll", new object[0])).Cast<object>().OrderBy(m => (int)idOf.GetValue(m)).Last();
            int id = (int)idOf.GetValue(saved);
            PropertyInfo changed = modelType.GetProperties().First(p => p.CanWrite && p.Name != "ID" && p.PropertyType != typeof(DateTime));
            // The value differs from the one first saved: "v" becomes "w", and 1 becomes 2.
            object newValue = changed.PropertyType == typeof(string) ? "w" : (object)2;
            changed.SetValue(saved, newValue);
            // A second Save with the ID set updates the row instead of inserting one.
            if (!(bool)call("Save", new[] { saved })) return false;
            object read = call("GetModel", new object[] { id });
            // The changed value and every DateTime column have to read back unchanged.
            if (!newValue.Equals(changed.GetValue(read)) || modelType.GetProperties().Any(p => p.PropertyType == typeof(DateTime) && p.CanWrite && (DateTime)p.GetValue(read) != when))
                return false;
            // After Delete, GetModel has to return null.
            return (bool)call("Delete", new object[] { id }) && call("GetModel", new object[] { id }) == null;
        }
    }
}
