/*
 * Builds the ordered header list for one outbound call. Resolve collects the API configuration's
 * headers and the request configuration's headers, and any request header replaces every
 * configuration header with the same key, ignoring case. For REST APIs only, it then turns
 * configured credential headers into an Authorization header and makes sure a User-Agent is
 * present. Every helper edits one shared List in place and matches keys case-insensitively, so
 * positions are looked up again after each removal.
 */
using Microsoft.Extensions.Logging;
using Obnonia.ApiConnector.Optimizely.Core.Common;
using Obnonia.ApiConnector.Optimizely.Core.Entities;
using Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.ApiClient.Service;
using ApiConfig = Obnonia.ApiConnector.Optimizely.Core.Entities.ApiConfig;

/// <summary>
/// Merges the API configuration headers, the request configuration headers and the authentication
/// settings into the single list the send path applies to the outbound request.
/// </summary>
public sealed class OutboundHeaderResolver : IOutboundHeaderResolver
{
    /// <summary>
    /// Header row types that Collect accepts; SOAP rows pass only when reading the API
    /// configuration's own headers.
    /// </summary>
    private const string RestHeaderType = "REST";
    private const string RequestHeaderType = "REQUEST";
    private const string SoapHeaderType = "SOAP";
    /// <summary>
    /// Compared with ApiConfig.Type, ignoring case; only this value turns on authentication and
    /// User-Agent handling.
    /// </summary>
    private const string RestApiType = "REST";

    private const string AuthorizationHeader = "Authorization";
    private const string UserAgentHeader = "User-Agent";

    private const string BearerScheme = "Bearer";
    private const string BasicScheme = "Basic";

    /// <summary>
    /// Joined with the assembly's informational version to form the default User-Agent, giving
    /// ObnoniaConnect/2.0 when no version attribute is found.
    /// </summary>
    private const string ProductToken = "ObnoniaConnect";
    private const string FallbackVersion = "2.0";

    private static readonly string[] AuthorizationHeaders = { AuthorizationHeader };
    /// <summary>
    /// Order matters: IndexOfFirstConfigured checks BearerToken before Token, so BearerToken
    /// supplies the value when both are configured.
    /// </summary>
    private static readonly string[] BearerTokenHeaders = { "BearerToken", "Token" };
    private static readonly string[] BasicCredentialHeaders = { "Username", "Password" };

    private const string UsernameHeader = "Username";
    private const string PasswordHeader = "Password";

    /// <summary>
    /// The <c>User-Agent</c> applied when neither the API configuration nor the request supplies one.
    /// </summary>
    public static readonly string DefaultUserAgent = BuildDefaultUserAgent();

    private readonly ILogger<OutboundHeaderResolver> _logger;

    public OutboundHeaderResolver(ILogger<OutboundHeaderResolver> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public IReadOnlyList<OutboundHeader> Resolve(ApiConfig apiConfig, IEnumerable<Header> requestHeaders)
    {
        // apiConfig may be null; isRest is then false and the API configuration contributes no
        // headers.
        bool isRest = string.Equals(apiConfig?.Type, RestApiType, StringComparison.OrdinalIgnoreCase);

        // Only the API configuration may still carry SOAP-typed rows; request headers pass only
        // REST or REQUEST rows.
        List<OutboundHeader> configHeaders = Collect(apiConfig?.Headers, true);
        List<OutboundHeader> requestConfigHeaders = Collect(requestHeaders, false);

        // Example: the configuration has Accept: json and X-Key: a, and the request has accept:
        // xml; the configured Accept is dropped, giving X-Key: a, accept: xml. Duplicate keys
        // within one list are all kept.
        HashSet<string> overriddenKeys = new HashSet<string>(
            requestConfigHeaders.Select(header => header.Key),
            StringComparer.OrdinalIgnoreCase);

        List<OutboundHeader> resolved = new List<OutboundHeader>(configHeaders.Count + requestConfigHeaders.Count);
        resolved.AddRange(configHeaders.Where(header => !overriddenKeys.Contains(header.Key)));
        resolved.AddRange(requestConfigHeaders);

        // Non-REST APIs get the merged list as it stands: credential headers keep their own names
        // and no default User-Agent is added.
        if (!isRest)
        {
            return resolved;
        }

        // Authentication runs first, so the User-Agent appended afterwards always ends up last in
        // the list.
        ApplyAuthentication(apiConfig, resolved);
        ApplyUserAgent(apiConfig, resolved);

        return resolved;
    }

    /// <summary>
    /// Reduces a header collection to the outbound headers of the entity kind being read, dropping
    /// blank keys so a half-filled row never reaches the wire.
    /// </summary>
    /// <param name="headers">The headers to reduce.</param>
    /// <param name="allowLegacySoapType">True for the API configuration, which may still carry SOAP rows.</param>
    /// <returns>The outbound headers.</returns>
    private static List<OutboundHeader> Collect(IEnumerable<Header> headers, bool allowLegacySoapType)
    {
        List<OutboundHeader> result = new List<OutboundHeader>();

        if (headers == null)
        {
            return result;
        }

        foreach (Header header in headers)
        {
            // Null rows, rows of other types and blank keys are skipped; the key is trimmed, but
            // the value is kept as it is, including null.
            if (header == null || !IsOutboundType(header.Type, allowLegacySoapType) || string.IsNullOrWhiteSpace(header.Key))
            {
                continue;
            }

            result.Add(new OutboundHeader(header.Key.Trim(), header.Value));
        }

        return result;
    }

    /// <summary>
    /// Produces the <c>Authorization</c> header from the selected authentication method and the
    /// configured credential headers. A concrete <c>Authorization</c> header always wins.
    /// </summary>
    /// <param name="apiConfig">The API configuration being called.</param>
    /// <param name="headers">The resolved headers, updated in place.</param>
    private void ApplyAuthentication(ApiConfig apiConfig, List<OutboundHeader> headers)
    {
        // A missing or unrecognised method leaves the list unchanged, so BearerToken, Token,
        // Username and Password headers are sent under their own names.
        string method = apiConfig?.AuthenticationMethod;

        if (AuthenticationMethods.Is(method, BearerScheme))
        {
            ApplyBearerScheme(headers);
            return;
        }

        if (AuthenticationMethods.Is(method, BasicScheme))
        {
            ApplyBasicScheme(headers);
        }
    }

    /// <summary>
    /// Selects the Bearer scheme by using a concrete configured Authorization value, or by converting
    /// BearerToken / Token. Scheme-only values are rejected so no invalid credential is sent.
    /// </summary>
    private void ApplyBearerScheme(List<OutboundHeader> headers)
    {
        // Blank Authorization rows are removed first, so an empty value does not count as present
        // in the check below and the token fallback can still apply.
        if (RemoveBlankAuthorizationHeaders(headers))
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Bearer authentication is selected and the Authorization header is empty; dropping it and falling back to the configured token header.");
        }

        if (IndexOf(headers, AuthorizationHeader) < 0)
        {
            ConvertTokenHeaderToAuthorization(headers);
            return;
        }

        // A concrete Authorization value wins, so token headers are discarded rather than sent
        // alongside it.
        RemoveAll(headers, BearerTokenHeaders);

        // Looked up again because removing the token headers may have shifted positions.
        int authorizationIndex = IndexOf(headers, AuthorizationHeader);
        string authorizationValue = headers[authorizationIndex].Value;

        // Example: "bearer " trims to "bearer" and matches, so the Authorization header is dropped
        // entirely.
        if (IsBareSchemeWord(authorizationValue))
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Bearer authentication is selected but the Authorization header holds only the scheme name; no credentials will be sent.");
            RemoveAll(headers, AuthorizationHeaders);
            return;
        }

        // Values such as "Bearer abc" or "Negotiate xyz" are sent exactly as configured.
        if (HasAuthenticationScheme(authorizationValue))
        {
            return;
        }

        // A bare value "abc" becomes "Bearer abc" and keeps its position; only the first
        // Authorization header is rewritten.
        headers[authorizationIndex] = new OutboundHeader(headers[authorizationIndex].Key, $"{BearerScheme} {authorizationValue.Trim()}");
    }

    /// <summary>
    /// Drops configured Authorization headers whose value is blank. An empty Authorization value is not
    /// a valid credential and would otherwise suppress fallback to the configured token headers.
    /// </summary>
    /// <param name="headers">The resolved headers, updated in place.</param>
    /// <returns>True when at least one blank Authorization header was dropped.</returns>
    private static bool RemoveBlankAuthorizationHeaders(List<OutboundHeader> headers)
    {
        return headers.RemoveAll(header =>
            string.Equals(header.Key, AuthorizationHeader, StringComparison.OrdinalIgnoreCase) &&
            string.IsNullOrWhiteSpace(header.Value)) > 0;
    }

    /// <summary>
    /// Determines whether a value is only the scheme name with no credentials after it.
    /// </summary>
    /// <param name="value">The configured value.</param>
    /// <returns>True when the value is exactly the Bearer scheme name.</returns>
    private static bool IsBareSchemeWord(string value)
    {
        return string.Equals(value.Trim(), BearerScheme, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Converts a configured <c>BearerToken</c> or <c>Token</c> header into an <c>Authorization</c>
    /// header, replacing it in the collection so later configured headers keep their relative order.
    /// </summary>
    private void ConvertTokenHeaderToAuthorization(List<OutboundHeader> headers)
    {
        // Key order decides here, not list position: with Token before BearerToken in the list,
        // the BearerToken value is still used.
        int tokenIndex = IndexOfFirstConfigured(headers, BearerTokenHeaders);

        if (tokenIndex < 0)
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Bearer authentication is selected but no Authorization, BearerToken or Token header is configured; no credentials will be sent.");
            return;
        }

        string tokenValue = headers[tokenIndex].Value;
        // The insert position is the earliest token header of either name, which can differ from
        // tokenIndex.
        int position = IndexOfAny(headers, BearerTokenHeaders);

        // Both token names are removed whichever one supplied the value, so neither is sent under
        // its own name, even on the early returns below.
        RemoveAll(headers, BearerTokenHeaders);

        if (string.IsNullOrWhiteSpace(tokenValue))
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Bearer authentication is selected but the configured token header is empty; no credentials will be sent.");
            return;
        }

        if (IsBareSchemeWord(tokenValue))
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Bearer authentication is selected but the configured token header holds only the scheme name; no credentials will be sent.");
            return;
        }

        // No removed header came before position, so it stays in range; [A, Token: x, B] becomes
        // [A, Authorization: Bearer x, B].
        headers.Insert(position, new OutboundHeader(AuthorizationHeader, $"{BearerScheme} {tokenValue.Trim()}"));
    }

    /// <summary>
    /// Selects the Basic scheme. A concrete configured Authorization value is base64-encoded when it
    /// carries no scheme of its own; otherwise Username and Password are encoded. Configured
    /// Username/Password headers are consumed and never sent under their original names.
    /// </summary>
    private void ApplyBasicScheme(List<OutboundHeader> headers)
    {
        // The slot and the credential values are read before removal, because the credential
        // headers are consumed just below.
        int credentialSlot = IndexOfAny(headers, BasicCredentialHeaders);
        // When a key repeats, only the first Username or Password value is used.
        string username = ValueOf(headers, UsernameHeader);
        string password = ValueOf(headers, PasswordHeader);
        // The Password header's presence is tracked apart from its value, so an empty password
        // still forms a credential.
        bool hasPasswordHeader = IndexOf(headers, PasswordHeader) >= 0;

        // Removed on every path, including when a concrete Authorization value wins.
        RemoveAll(headers, BasicCredentialHeaders);

        int authorizationIndex = IndexOf(headers, AuthorizationHeader);
        if (authorizationIndex >= 0)
        {
            if (!string.IsNullOrWhiteSpace(headers[authorizationIndex].Value))
            {
                EncodeAuthorizationValue(headers, authorizationIndex);
                return;
            }

            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Basic authentication is selected and the Authorization header is empty; dropping it and falling back to the Username and Password headers.");
            RemoveAll(headers, AuthorizationHeaders);
            // Removing Authorization can shrink the list below the recorded slot; for example,
            // [Authorization: "", Username, Password] has slot 1 but ends up empty, so the slot is
            // clamped to 0 to keep Insert in range.
            credentialSlot = Math.Min(credentialSlot, headers.Count);
        }

        bool hasUsername = !string.IsNullOrWhiteSpace(username);

        // A blank Username value counts as no username; with no Password header either, nothing is
        // sent and only a debug message is logged.
        if (!hasUsername && !hasPasswordHeader)
        {
            _logger.LogDebug(
                $"{ApiConnectorCoreConstants.LogPrefix} Basic authentication is selected but no Authorization, Username or Password header is configured; no credentials will be sent.");
            return;
        }

        // Exactly one of the two is present; both headers were already removed, so no credential
        // goes out.
        if (!hasUsername || !hasPasswordHeader)
        {
            _logger.LogWarning(
                $"{ApiConnectorCoreConstants.LogPrefix} Basic authentication is selected but only one of the Username and Password headers is configured; neither will be sent.");
            return;
        }

        // Only the username is trimmed; the password is encoded exactly as stored, spaces
        // included.
        string trimmedUsername = username.Trim();

        if (trimmedUsername.Contains(':'))
        {
            _logger.LogWarning(
                $"{ApiConnectorCoreConstants.LogPrefix} The Basic authentication username contains a colon; the server cannot tell where the username ends.");
        }

        // The Authorization header takes the place of the first credential header.
        int insertAt = credentialSlot < 0 ? headers.Count : credentialSlot;
        // Example: username " ann " and password "pw" encode the text "ann:pw".
        string encoded = ToBase64($"{trimmedUsername}:{password}");

        headers.Insert(insertAt, new OutboundHeader(AuthorizationHeader, $"{BasicScheme} {encoded}"));
    }

    /// <summary>
    /// Encodes a configured Authorization value as Basic credentials when it carries no scheme of its own.
    /// </summary>
    /// <param name="headers">The resolved headers, updated in place.</param>
    /// <param name="index">The index of the configured Authorization header.</param>
    private static void EncodeAuthorizationValue(List<OutboundHeader> headers, int index)
    {
        string value = headers[index].Value;

        if (string.IsNullOrWhiteSpace(value))
        {
            return;
        }

        // A caller already chose a scheme (Basic, Bearer, Negotiate...) — keep it untouched.
        if (HasAuthenticationScheme(value))
        {
            return;
        }

        // A value without a scheme, such as "user:pass", is trimmed and sent as "Basic " followed
        // by its base64 text.
        headers[index] = new OutboundHeader(headers[index].Key, $"{BasicScheme} {ToBase64(value.Trim())}");
    }

    /// <summary>
    /// Encodes a value as UTF-8 and base64, the Basic scheme's credential format.
    /// </summary>
    /// <param name="value">The value to encode.</param>
    /// <returns>The base64 text.</returns>
    private static string ToBase64(string value)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
    }

    /// <summary>
    /// Guarantees a <c>User-Agent</c> is present, applying the product default when neither the API
    /// configuration nor any header list provides one.
    /// </summary>
    /// <param name="apiConfig">The API configuration being called.</param>
    /// <param name="headers">The resolved headers, updated in place.</param>
    private static void ApplyUserAgent(ApiConfig apiConfig, List<OutboundHeader> headers)
    {
        // A User-Agent already in the merged list, from either source, takes precedence over
        // ApiConfig.UserAgent.
        if (IndexOf(headers, UserAgentHeader) >= 0)
        {
            return;
        }

        string configured = apiConfig?.UserAgent;
        // The configured value is trimmed; a null or blank value falls back to DefaultUserAgent.
        headers.Add(new OutboundHeader(UserAgentHeader, string.IsNullOrWhiteSpace(configured) ? DefaultUserAgent : configured.Trim()));
    }

    /// <summary>
    /// Determines whether a header value already carries an RFC 7235 authentication scheme, so it is
    /// sent untouched rather than guessed at.
    /// </summary>
    /// <param name="value">The header value.</param>
    /// <returns>True when the value starts with a plausible scheme token.</returns>
    private static bool HasAuthenticationScheme(string value)
    {
        string trimmed = value.Trim();
        // Only a space counts as the separator, so a tab-separated value is not treated as having
        // a scheme.
        int separator = trimmed.IndexOf(' ');

        // A value with no space, such as "abc" or "Bearer", returns false.
        if (separator <= 0 || separator == trimmed.Length - 1)
        {
            return false;
        }

        string scheme = trimmed.Substring(0, separator);

        // The scheme must start with a letter and contain only letters, digits, '-', '.' or '+';
        // "Bearer abc" passes and "user:pw x" fails on the colon.
        return char.IsLetter(scheme[0]) &&
               scheme.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '.' || c == '+');
    }

    private static int IndexOf(List<OutboundHeader> headers, string key)
    {
        return headers.FindIndex(header => string.Equals(header.Key, key, StringComparison.OrdinalIgnoreCase));
    }

    private static int IndexOfAny(List<OutboundHeader> headers, IReadOnlyCollection<string> keys)
    {
        return headers.FindIndex(header => IsAnyOf(header.Key, keys));
    }

    /// <summary>
    /// Returns null when the key is absent; callers treat that the same as a blank value.
    /// </summary>
    private static string ValueOf(List<OutboundHeader> headers, string key)
    {
        int index = IndexOf(headers, key);
        return index >= 0 ? headers[index].Value : null;
    }

    private static bool IsAnyOf(string key, IReadOnlyCollection<string> keys)
    {
        return keys.Any(k => string.Equals(key, k, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Returns the position of the first of the ordered keys that is present, or -1.
    /// </summary>
    private static int IndexOfFirstConfigured(List<OutboundHeader> headers, IReadOnlyList<string> keys)
    {
        foreach (string key in keys)
        {
            int index = IndexOf(headers, key);
            if (index >= 0)
            {
                return index;
            }
        }

        return -1;
    }

    private static void RemoveAll(List<OutboundHeader> headers, IReadOnlyCollection<string> keys)
    {
        // Removes every match of every key, not just the first.
        headers.RemoveAll(header => IsAnyOf(header.Key, keys));
    }

    /// <summary>
    /// REST and REQUEST rows are always accepted, SOAP rows only when allowLegacySoapType is true,
    /// and null or other types never.
    /// </summary>
    private static bool IsOutboundType(string type, bool allowLegacySoapType)
    {
        if (string.Equals(type, RestHeaderType, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (string.Equals(type, RequestHeaderType, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return allowLegacySoapType && string.Equals(type, SoapHeaderType, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Builds the default product identification used when no <c>User-Agent</c> is configured.
    /// </summary>
    /// <returns>A value such as <c>ObnoniaConnect/2.0.3</c>.</returns>
    private static string BuildDefaultUserAgent()
    {
        // Runs once, when the static DefaultUserAgent field is initialised.
        string version = typeof(OutboundHeaderResolver).Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;

        if (string.IsNullOrWhiteSpace(version))
        {
            return $"{ProductToken}/{FallbackVersion}";
        }

        // InformationalVersion may carry source-link metadata after a '+'; it is not valid in a product token.
        int metadataSeparator = version.IndexOf('+');
        if (metadataSeparator > 0)
        {
            // Example: "2.0.3+abc123" becomes "2.0.3".
            version = version.Substring(0, metadataSeparator);
        }

        return $"{ProductToken}/{version}";
    }
}
