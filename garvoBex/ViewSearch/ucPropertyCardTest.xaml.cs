/*
 * Loads every card from PropertyCardService when constructed and binds the list to the grid.
 */
using BLL.Service;
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace garvoBex.ViewSearch
{
    /// <summary>
    /// Interaction logic for ucPropertyCardTest.xaml
    /// </summary>
    public partial class ucPropertyCardTest : UserControl
    {
        public ucPropertyCardTest()
        {
            InitializeComponent();

            PropertyCardService service = new PropertyCardService();
            List<PropertyCardViewModel> model = service.GetCards();
            foreach (var item in model)
            {
                // Each name is rewritten in place to a full path under the application's
                // attachments folder before binding.
                item.MainFileName = AppDomain.CurrentDomain.BaseDirectory + "attachments\\" + item.MainFileName;
            }
            grdProperty.ItemsSource = model;
        }
    }
}
