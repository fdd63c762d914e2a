using System;
using System.Windows;
using System.Windows.Controls;
using Basket2.ViewModel;

namespace Basket2.View
{
    /// <summary>
    /// Bloc de signature d'un officiel ; son DataContext est un BlocSignatureViewModel.
    /// </summary>
    public partial class BlocSignature : UserControl
    {
        public BlocSignature()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Le code n'est gardé que complet et valide : une saisie incomplète ou fausse l'efface.
        /// </summary>
        private void Code_PasswordChanged(object sender, RoutedEventArgs e)
        {
            BlocSignatureViewModel bloc = (BlocSignatureViewModel)DataContext;
            try
            {
                bloc.Code = ((PasswordBox)sender).Password;
            }
            catch (ArgumentException)
            {
                bloc.Code = null;
            }
        }
    }
}
