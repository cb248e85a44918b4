/*
 * Base class for the view models that implements INotifyPropertyChanged. Subclasses call
 * FirePropertyChangedEvent with a property name after storing a new value, and nothing is raised
 * when no handler is attached.
 */
using System.ComponentModel;

namespace VmWrapperExpress.ViewModel {
   public abstract class ViewModelBase : INotifyPropertyChanged {

      public event PropertyChangedEventHandler PropertyChanged;

      protected void FirePropertyChangedEvent(string propertyName) {
         if (null != PropertyChanged) {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            PropertyChanged(this, e);
         }
      }
   }
}
