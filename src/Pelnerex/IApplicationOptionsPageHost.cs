/*
 * Host interface that saves and loads named options as untyped object values.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    public interface IApplicationOptionsPageHost
    {
        object LoadOption(string name);
        void SaveOption(string name, object value);
    }
}
