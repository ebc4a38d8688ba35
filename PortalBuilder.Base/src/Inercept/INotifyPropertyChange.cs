/*
 * Defines change notification for properties through two events, PropertyChanging and
 * PropertyChanged, whose delegates take a sender and matching event args. FirePropertyChanging and
 * FirePropertyChanged both take the property name with its old and new values. Only
 * FirePropertyChanging returns a bool; FirePropertyChanged returns nothing.
 */
namespace PortalBuilder.Base.Inercept
{
    /// <summary>
    /// the delegate of a property changing event
    /// </summary>
    public delegate void PropertyChangingHandler(object sender, PropertyChangingEventArgs e);

    /// <summary>
    /// the delegate of a property changed event
    /// </summary>
    public delegate void PropertyChangedHandler(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// the INotifyPropertyChange interface
    /// </summary>
    public interface INotifyPropertyChange
    {
        #region public event PropertyChangingHandler PropertyChanging

        event PropertyChangingHandler PropertyChanging;
        
        #endregion

        #region public event PropertyChangedHandler PropertyChanged;

        event PropertyChangedHandler PropertyChanged;
        
        #endregion

        #region public bool FirePropertyChanging(string property, object oldValue, object newValue);

        bool FirePropertyChanging(string property, object oldValue, object newValue);
        
        #endregion

        #region public void FirePropertyChanged(string property, object oldValue, object newValue);

        void FirePropertyChanged(string property, object oldValue, object newValue);
        
        #endregion
    }
}
