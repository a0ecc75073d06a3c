/*
 * Contract that exposes an integer, a float and a string value for ordering implementers.
 */
namespace Sdk
{
    public interface Sortable
    {
        int getSortValue();
        float getSortFloatValue();
        string getSortStrValue();
    }
}
