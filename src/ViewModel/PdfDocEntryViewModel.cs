/*
 * Represents one generated PDF document in a list, exposing its type, file name and path for
 * display. Its print command sends the path to the mediator under ImprimerCommand, leaving the
 * printing to whichever handler is registered.
 */
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class PdfDocEntryViewModel : ViewModelBase
    {
        String m_docType;
        String m_filename;
        String m_path;

        RelayCommand _printOutCommand;

        public PdfDocEntryViewModel(String p_docType, String p_filename, String p_path)
        {
            m_docType = p_docType;
            m_filename = p_filename;
            m_path = p_path;
        }

        public ICommand PrintOutCommand
        {
            get
            {
                // Created on first access and reused afterwards, and always executable.
                return _printOutCommand
                    ?? (_printOutCommand = new RelayCommand(param => this.PrintOut(), param => true));
            }
        }

        public String DocType { get { return m_docType; } }

        public String FileName { get { return m_filename; } }

        public String Path { get { return m_path; } }

        public void PrintOut()
        {
            Mediator.Instance.SendMessage(Strings.ImprimerCommand, Path);
        }
    }
}
