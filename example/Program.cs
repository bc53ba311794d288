/*
 * Builds five sample products, binds a data filter to them and shows the filter's View in a
 * read-only grid. It then fills a check list, a multi-select and a tag editor with the product
 * names and puts them in a panel on the right. The names array gives both list controls their
 * items in list order, so an index into names and into Items refers to the same product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.DataFilter;
using C1.Win.Input;

namespace C1.Win.Example
{
    /// <summary>
    /// A product of the sample data.
    /// </summary>
    public class Product
    {
        public string Name { get; set; }
        public bool InStock { get; set; }
        public double Price { get; set; }
        public DateTime Added { get; set; }
    }

    /// <summary>
    /// Puts a data filter beside the grid of the rows it lets through, and the three input
    /// controls, on one form.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var products = new List<Product>
            {
                new Product { Name = "Apples", InStock = true, Price = 1.2, Added = new DateTime(2026, 1, 5) },
                new Product { Name = "Bread", InStock = false, Price = 2.5, Added = new DateTime(2026, 2, 11) },
                new Product { Name = "Cheese", InStock = true, Price = 7.9, Added = new DateTime(2026, 3, 2) },
                new Product { Name = "Dates", InStock = true, Price = 4.4, Added = new DateTime(2026, 4, 20) },
                new Product { Name = "Eggs", InStock = false, Price = 3.1, Added = new DateTime(2026, 5, 8) },
            };
            var names = products.Select(p => p.Name).ToArray();

            var form = new Form { Text = "C1.Win controls", Width = 900, Height = 600 };
            var dataFilter = new C1DataFilter { Dock = DockStyle.Left, Width = 300, AutoGenerateFilters = true, DataSource = products };
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = dataFilter.View, ReadOnly = true };
            var checkList = new C1CheckList { Dock = DockStyle.Top, Height = 150, ShowSelectAll = true };
            var multiSelect = new C1MultiSelect { Dock = DockStyle.Top, Height = 30 };
            var tagEditor = new C1TagEditor { Dock = DockStyle.Top, Height = 30 };
            foreach (var name in names)
            {
                checkList.Items.Add(new C1CheckListItem(name));
                multiSelect.Items.Add(new C1CheckListItem(name));
            }
            // Items follow the order of names, so indices 1 and 3 select Bread and Dates.
            multiSelect.Items[1].Selected = true;
            multiSelect.Items[3].Selected = true;
            // Tags Apples and Cheese, by their position in names.
            tagEditor.Tags.Add(names[0]);
            tagEditor.Tags.Add(names[2]);

            var inputs = new Panel { Dock = DockStyle.Right, Width = 240, Padding = new Padding(6) };
            // Windows Forms docks the last control in the collection first, so from the top the
            // panel shows checkList, then multiSelect, then tagEditor.
            inputs.Controls.AddRange(new Control[] { tagEditor, multiSelect, checkList });
            // The grid is first in the collection, so it is docked last and fills the space left
            // between the filter on the left and the input panel on the right.
            form.Controls.AddRange(new Control[] { grid, inputs, dataFilter });
            Application.Run(form);
        }
    }
}
