/*
 * Link types with Display labels; values run 0 to 2, then jump to 5, leaving 3 and 4 unassigned.
 */
using System.ComponentModel.DataAnnotations;

namespace IntegradorHubCount.Utilitarios.Enums;

public enum ETipoLink
{
    [Display(Name = "HubCount BI (completo)")]
    HubCountBI,

    [Display(Name = "Apenas dados contábeis")]
    Contabeis,

    [Display(Name = "Apenas dados de folha")]
    Folha,

    [Display(Name = "Mivorio organizacional")]
    MivorioOrganizacional = 5
}
