/*
 * Names the remote operations; each Description attribute carries the endpoint name paired with
 * that operation.
 */
using System.ComponentModel;

namespace IntegradorHubCount.Utilitarios.Enums;

public enum EEndpoint
{
    [Description("CreateTenantForMivorioEmpConnector")]
    CriarAtualizarConta,

    [Description("GetAccountingReportLink")]
    GerarLinkMagico,

    [Description("RunConnectorIntegration")]
    ProcessarDadosDashboard
}
