using System;
using System.Windows.Forms;

namespace ElreRex.Common
{
    /// <summary>
    /// Définition du comportement quand une erreur est détectée
    /// </summary>
    public enum ErrorBehavior
    {
        /// <summary>
        /// Affichage d'un message d'erreur
        /// </summary>
        Message,

        /// <summary>
        /// Génération d'une exception
        /// </summary>
        Exception,

        /// <summary>
        /// Ignore
        /// </summary>
        None
    }
}
