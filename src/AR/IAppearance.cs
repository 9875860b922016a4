/*
 * Declares a contract with one Appearance method that accepts any object as its argument.
 */
using UnityEngine;


namespace AR
{
    public interface IAppearance
    {
        void Appearance(object param);
    }
}
