// Stand-in for System.Windows.Interactivity of the phone's Blend SDK, which these machines do not
// have: a trigger (the host) fires the action through CallInvoke.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger fires.
    /// </summary>
    public abstract class TriggerAction<T> : DependencyObject where T : DependencyObject
    {
        public void CallInvoke(object parameter)
        {
            this.Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }
}
