using System;

namespace CalriVia
{
    /// <summary>
    /// Type de moyen de communication
    /// </summary>
    public enum CommunicationMeansEnum
    {
        /// <summary>
        /// Répertoire
        /// </summary>
        Directory = 1,        
        /// <summary>
        /// Base de données Sql
        /// </summary>
        SqlDatabase = 2,
        /// <summary>
        /// Queue Torlevik
        /// </summary>
        JobsOnline = 3
    }

    /// <summary>
    /// Résultat d'une éxécution
    /// </summary>
    public enum RunResultEnum
    {
        /// <summary>
        /// Pas de résultat
        /// </summary>
        _none = 0,
        /// <summary>
        /// Succès
        /// </summary>
        Success = 1,
        /// <summary>
        /// Echec
        /// </summary>
        Failed = 2
    }

    /// <summary>
    /// Type de module
    /// </summary>
    public enum TypeEnum
    {
        /// <summary>
        /// Pas de module
        /// </summary>
        _none = 0,
        /// <summary>
        /// Copie de fichier
        /// </summary>
        FileCopy = 1,
        /// <summary>
        /// Exécution de Sql
        /// </summary>
        ExecSql = 2,
        /// <summary>
        /// Exécution C#
        /// </summary>
        ExecCsharp = 3,
        /// <summary>
        /// Bulk de table
        /// </summary>
        BulkTable = 4
    }

}
