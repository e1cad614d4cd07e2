/*
 * Holds one SOAP 1.2 envelope as a string constant so that the code reading quote results can run
 * against a fixed, known payload. The envelope has a WS-Addressing Action header and a
 * GetQuotesResponse body whose GetQuotesResult holds three QuoteResult elements. Each QuoteResult
 * carries a Company block, a PersonsDetails block, a ProductDetail block and a TotalPremium.
 * Nothing here parses or transforms the XML; readers take the string as it stands, and no call
 * order or shared state exists beyond the one static field.
 */
namespace Obnonia.ApiConnector.Optimizely.Core.Features.ModelMapper.Data
{
    /// <summary>
    /// Has no instance members and no methods, so its only use is reading the static field below.
    /// The type initializer builds that string once, the first time the type is touched.
    /// </summary>
    public static class TEST_HardcodedResponse
    {
        /// <summary>
        /// The field is static and not readonly, so any assignment to it changes what every later
        /// reader in the process sees. Because the literal is an interpolated verbatim string with
        /// no holes, a literal brace added to the XML must be written as a doubled brace, and each
        /// doubled quote becomes one quote in the result. QuoteResult elements use the b prefix,
        /// but the c prefix is bound to different namespace URIs on different elements, so match
        /// names by namespace URI rather than by prefix. Elements marked i:nil="true" are nil,
        /// while empty ones such as CoverType are empty strings. Escaped HTML in CompanyReadMore
        /// and Synopsis decodes to text with real angle brackets and carriage returns. TotalPremium
        /// values use a dot as the decimal separator and rise from 119 to 122.57 to 126.14.
        /// </summary>
        public static string XML_RESPONSE = $@"<s:Envelope xmlns:s=""http://www.w3.org/2003/05/soap-envelope"" xmlns:a=""http://www.w3.org/2005/08/addressing"">
	<s:Header>
		<a:Action s:mustUnderstand=""1"">http://tempuri.org/IHippoQuotes/GetQuotesResponse</a:Action>
	</s:Header>
	<s:Body>
		<GetQuotesResponse xmlns=""http://tempuri.org/"">
			<GetQuotesResult xmlns:b=""http://schemas.datacontract.org/2004/07/DebugService"" xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"">
				<b:QuoteResult>
					<b:BroadbandPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BusinessNonMotorPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CellphoneResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:Company>
						<b:CompanyReadMore>&lt;p&gt;At Budget, we understand that life is getting more expensive by the day and that keeping up with daily necessities is a difficult task but that there are certain cutbacks that you just can’t afford to make. That’s why we strive to offer affordable insurance on car, home, building and business insurance, with an array of benefits included in our policies. With one of SA’s lowest insurance quotes, can’t afford not to be insured.&lt;/p&gt;&#xD;
&lt;p&gt;&lt;strong&gt;We also offer additional benefits to you:&lt;/strong&gt;&lt;/p&gt;&#xD;
&lt;ul&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Add cash back to your policy and start getting cash back after 2 claim-free years&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Bundle your car and home contents cover and get a discount on your home contents insurance premium&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Installation of a vehicle recovery system, if needed&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Lifetime guarantee on all approved vehicle repair work&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;24-hour towing and storage facility when using the dedicated towline&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Your choice of cover: Comprehensive, 3rd Party, Fire &amp;amp; Theft and 3rd Party only&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;24-hour roadside assistance service that includes tyre changes, battery recharge and locksmiths services – the call out fee and 1st hour’s labour is covered by Budget&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;24-hour medical service in the event of an accident as well as road and air ambulance dispatch and the transport of necessary medication and blood supplies&lt;/li&gt;&#xD;
&lt;li style=""list-style-type: circle; margin-left: 15px;""&gt;Emergency home assistance where the call out fee and 1st hour’s labour is covered by Budget&lt;/li&gt;&#xD;
&lt;/ul&gt;&#xD;
&lt;p&gt;&lt;br&gt;Budget Insurance Company Ltd (Reg. No. 2004/025764/06) is an authorised financial services provider (FSP licence number 18178). *Based on independent research. Terms and conditions apply.&lt;/p&gt;&#xD;
</b:CompanyReadMore>
						<b:LogoUrl>//www.quotes.example/Images/Web/budget.png</b:LogoUrl>
						<b:Name>Budget Insurance</b:Name>
						<b:Pk>41</b:Pk>
					</b:Company>
					<b:ContentDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:ContentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CoverText i:nil=""true""/>
					<b:CoverType/>
					<b:CreditCardQuoteResults i:nil=""true""/>
					<b:DebtManagementResult i:nil=""true""/>
					<b:DirectAxisLoadId>0</b:DirectAxisLoadId>
					<b:Excess>0</b:Excess>
					<b:ExcessDescription i:nil=""true""/>
					<b:FinCheckDetails i:nil=""true""/>
					<b:FleetTrackingResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:HomeLoanResult i:nil=""true""/>
					<b:ITCQuote>false</b:ITCQuote>
					<b:InsuredValue>0</b:InsuredValue>
					<b:IsMedicalGap>false</b:IsMedicalGap>
					<b:IsValidQuote>true</b:IsValidQuote>
					<b:LifeDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MedicalAidResult i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MotorWarrantyBenefits i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:OnlineUrl i:nil=""true""/>
					<b:PersonPk>7340912</b:PersonPk>
					<b:PersonalLoanDetails i:nil=""true""/>
					<b:PersonalLoanDetailsInformation i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonalLoanPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonsDetails xmlns:c=""http://schemas.datacontract.org/2004/07/"">
						<c:AgentCallBackRequested>false</c:AgentCallBackRequested>
						<c:AllowITCCheck>false</c:AllowITCCheck>
						<c:AllowMarketing>false</c:AllowMarketing>
						<c:BusinessName i:nil=""true""/>
						<c:CampaignId/>
						<c:ClearCreditRecord>false</c:ClearCreditRecord>
						<c:CompanyCode i:nil=""true""/>
						<c:ContactNumber i:nil=""true""/>
						<c:CreatedBy i:nil=""true""/>
						<c:DateOfBirth>1995-01-01T00:00:00</c:DateOfBirth>
						<c:EarnMoreThan6500>false</c:EarnMoreThan6500>
						<c:EmailAddress>alex.tester@mail.example</c:EmailAddress>
						<c:FirstName>Alex</c:FirstName>
						<c:FullAddress/>
						<c:Gender>Male</c:Gender>
						<c:HasCover>false</c:HasCover>
						<c:HomeloanReason/>
						<c:IPAddress/>
						<c:IdNumber/>
						<c:IsBusinessPolicyHolder>false</c:IsBusinessPolicyHolder>
						<c:IsRegularDriver>true</c:IsRegularDriver>
						<c:LastName>Tester</c:LastName>
						<c:LowestQuoteCallBack>false</c:LowestQuoteCallBack>
						<c:MaritalStatus>Single</c:MaritalStatus>
						<c:MobileNumber>0820000000</c:MobileNumber>
						<c:MonthlyIncome>0</c:MonthlyIncome>
						<c:OwnProperty>false</c:OwnProperty>
						<c:PersonId>00000000-0000-0000-0000-000000000000</c:PersonId>
						<c:PersonSuburb i:nil=""true"" xmlns:d=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<c:PersonSuburbNew i:nil=""true""/>
						<c:QuoteType>Website</c:QuoteType>
						<c:ResidentialStatus i:nil=""true""/>
						<c:SACitizen>false</c:SACitizen>
						<c:SADriversLicense>false</c:SADriversLicense>
						<c:SuburbName i:nil=""true""/>
						<c:SuburbPostalCode i:nil=""true""/>
						<c:SuburbSequenceNumber/>
						<c:TotalDebt>0</c:TotalDebt>
						<c:TotalMonthlyRepayments>0</c:TotalMonthlyRepayments>
						<c:UserAgent/>
						<c:VDN/>
					</b:PersonsDetails>
					<b:PetMedicalAidDetail i:nil=""true""/>
					<b:Pk>38709870</b:Pk>
					<b:PlanType/>
					<b:Premium>0</b:Premium>
					<b:PremiumDescription i:nil=""true""/>
					<b:ProductDetail>
						<b:CarInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:CashSynopsis/>
						<b:CellphoneCoverInsuranceDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:FleetTrackingDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LogoUrl>//www.quotes.example/Images/budget.png</b:LogoUrl>
						<b:MedicalGapBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:MedicalInsuranceDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:Name>Budget Dents &amp; Scratches</b:Name>
						<b:ProductType>DentsAndScratches</b:ProductType>
						<b:ReadMoreURL>/more/budget-scratch-and-dents-2020.pdf</b:ReadMoreURL>
						<b:RentSynopsis i:nil=""true""/>
						<b:Synopsis>&lt;ul class=""incl""&gt;&lt;li&gt;This policy covers: chips, minor dents and light scratches caused by everyday motoring.&lt;/li&gt;&lt;li&gt;No excess is payable on claims.&lt;/li&gt;&lt;li&gt;There is no limit on claims per annum.&lt;/li&gt;&lt;li&gt;Free Licence renewing benefit – we’ll arrange the payment for you &amp; have it delivered to your door!&lt;/li&gt;&lt;/ul&gt;</b:Synopsis>
					</b:ProductDetail>
					<b:QuoteAccepted>false</b:QuoteAccepted>
					<b:ReferenceNo i:nil=""true""/>
					<b:SavingsAccountResults i:nil=""true""/>
					<b:ServiceErrors i:nil=""true""/>
					<b:TotalPremium>119</b:TotalPremium>
					<b:TravelDetails i:nil=""true""/>
					<b:VehicleFinanceDetail i:nil=""true""/>
					<b:VehicleFinanceResponse i:nil=""true""/>
					<b:VehiclePartnerBenefitDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleQuotes i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleRefinanceDetail i:nil=""true""/>
					<b:Xml i:nil=""true""/>
					<b:_contentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:additionalInfo i:nil=""true""/>
				</b:QuoteResult>
				<b:QuoteResult>
					<b:BroadbandPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BusinessNonMotorPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CellphoneResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:Company>
						<b:CompanyReadMore> &lt;link rel=""stylesheet"" href=""/Static/css/dial-style.css?v=5""&gt;&#xD;
&lt;div class=""campaign-background""&gt;&#xD;
			&lt;div class=""campaign-space margin-v-10 margin-v-30-sm no-margin-bottom no-margin-bottom-sm""&gt;&#xD;
    &lt;div class=""campaign-border""&gt;&#xD;
        &lt;div class=""top""&gt;&#xD;
            &lt;div class=""left-top""&gt;&#xD;
                &lt;div class=""font-2 font-weight-bold-rounded front-brand-sub-1""&gt;&#xD;
                    Why Dialdirect?&#xD;
                &lt;/div&gt;&#xD;
            &lt;/div&gt;&#xD;
            &lt;div class=""middle-top""&gt;&#xD;
                &lt;svg width=""100%"" height=""35px"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 50 50"" preserveAspectRatio=""none""&gt;&#xD;
                    &lt;rect fill=""#faa61a"" width=""50"" height=""5.55""&gt;&lt;/rect&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
            &lt;div class=""right-top""&gt;&#xD;
                &lt;svg height=""35px"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 130 50""&gt;&#xD;
                    &lt;path fill=""#faa61a"" d=""M119.12,5.55a5.33,5.33,0,0,1,5.33,5.33V50H130V10.88A10.89,10.89,0,0,0,119.12,0H0V5.55H119.12Z""&gt;&lt;/path&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
        &lt;/div&gt;&#xD;
        &lt;div class=""middle""&gt;&#xD;
            &lt;div class=""left-middle""&gt;&#xD;
                &lt;svg width=""35px"" height=""100%"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 50 50"" preserveAspectRatio=""none""&gt;&#xD;
                    &lt;rect fill=""#faa61a"" class=""cls-1"" width=""5.55"" height=""50""&gt;&lt;/rect&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
            &lt;div class=""right-middle""&gt;&#xD;
                &lt;svg width=""91px"" height=""100%"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 130 50"" preserveAspectRatio=""none""&gt;&#xD;
                    &lt;rect fill=""#faa61a"" x=""124.45"" width=""5.55"" height=""50""&gt;&lt;/rect&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
        &lt;/div&gt;&#xD;
        &lt;div class=""bottom""&gt;&#xD;
            &lt;div class=""left-bottom""&gt;&#xD;
                &lt;svg width=""35px"" height=""56px"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 50 80""&gt;&#xD;
                    &lt;path fill=""#faa61a"" d=""M10.88,25.18a5.34,5.34,0,0,1-5.33-5.33V0H0V19.85A10.89,10.89,0,0,0,10.88,30.72H50V25.18H10.88Z""&gt;&lt;/path&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
            &lt;div class=""middle-bottom""&gt;&#xD;
                &lt;svg width=""100%"" height=""56px"" id=""Layer_1"" data-name=""Layer 1"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 50 80"" preserveAspectRatio=""none""&gt;&#xD;
                    &lt;rect fill=""#faa61a"" y=""25.18"" width=""50"" height=""5.55""&gt;&lt;/rect&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
            &lt;div class=""right-bottom""&gt;&#xD;
                &lt;svg height=""56px"" width=""91px"" xmlns=""http://www.w3.org/2000/svg"" viewBox=""0 0 130 80""&gt;&#xD;
                    &lt;path fill=""#faa61a"" d=""M124.45,19.85a5.34,5.34,0,0,1-5.33,5.33h-64L7.8,66.08l5.91-40.9H0v5.55H7.3L0.18,80l57-49.28h62A10.89,10.89,0,0,0,130,19.85V0h-5.55V19.85Z""&gt;&lt;/path&gt;&#xD;
                &lt;/svg&gt;&#xD;
            &lt;/div&gt;&#xD;
        &lt;/div&gt;&#xD;
    &lt;/div&gt;&#xD;
    &lt;div class=""campaign-content""&gt;&#xD;
        &lt;ul&gt;&#xD;
            &lt;a href=""https://youtu.be/1Frh3Fn3YrE"" target=""_blank"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;Cash paid back every single month&lt;/li&gt;&lt;/a&gt;&#xD;
            &lt;a href=""https://www.dialdirect.co.za/benefits/?vdn=16779"" target=""_blank"" id=""A1"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;500MB free data for registering online&lt;/li&gt;&lt;/a&gt;&#xD;
            &lt;a href=""https://www.dialdirect.co.za/benefits/?vdn=16779"" target=""_blank"" id=""A2"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;Online self service&lt;/li&gt;&lt;/a&gt;&#xD;
            &lt;a href=""https://www.dialdirect.co.za/benefits/?vdn=16779"" target=""_blank"" id=""A3"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;24/7 emergency assistance&lt;/li&gt;&lt;/a&gt;&#xD;
            &lt;a href=""/more/Dialdirect-Claims-Checklist.pdf"" target=""blank"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;Claims certainty&lt;/li&gt;&lt;/a&gt;&#xD;
            &lt;a href=""https://www.dialdirect.co.za/benefits/?vdn=16779"" target=""_blank"" id=""A4"" style=""color:#FFFFFF !important;""&gt;&lt;li&gt;Lifetime guarantee on all vehicle repairs&lt;/li&gt;&lt;/a&gt;&#xD;
        &lt;/ul&gt;&#xD;
        &lt;p style=""padding-top: 10px;""&gt;&lt;a style=""font-family:'HelveticaRoundedLTStd', sans-serif !important; color:#FFFFFF !important; font-size:13px;"" class=""link-theme-1 md-dialdirect-theme"" href=""https://www.dialdirect.co.za/benefits/?vdn=16679"" target=""_blank""&gt;Read more...&lt;/a&gt;&lt;/p&gt;&#xD;
        &lt;span class=""margin-v-15 no-margin-bottom font-3 font-weight-bold-rounded""&gt;&#xD;
            &lt;span class=""padding-h-5 no-padding-left""&gt;Current Easy Score: &lt;span class=""font-2 front-brand-main-4""&gt;9.2&lt;/span&gt;&lt;/span&gt;&#xD;
        &lt;/span&gt;&lt;br/&gt;&#xD;
        &lt;span class=""font-5 margin-v-10 no-margin-bottom""&gt;&#xD;
            This score represent our easy score from our customers out of 10&#xD;
        &lt;/span&gt;&#xD;
    &lt;/div&gt;&#xD;
&lt;/div&gt;&#xD;
&#xD;
&lt;/div&gt;</b:CompanyReadMore>
						<b:LogoUrl>//www.quotes.example/Images/Web/dialdirect-logo.png</b:LogoUrl>
						<b:Name>Dialdirect</b:Name>
						<b:Pk>23</b:Pk>
					</b:Company>
					<b:ContentDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:ContentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CoverText i:nil=""true""/>
					<b:CoverType/>
					<b:CreditCardQuoteResults i:nil=""true""/>
					<b:DebtManagementResult i:nil=""true""/>
					<b:DirectAxisLoadId>0</b:DirectAxisLoadId>
					<b:Excess>0</b:Excess>
					<b:ExcessDescription i:nil=""true""/>
					<b:FinCheckDetails i:nil=""true""/>
					<b:FleetTrackingResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:HomeLoanResult i:nil=""true""/>
					<b:ITCQuote>false</b:ITCQuote>
					<b:InsuredValue>0</b:InsuredValue>
					<b:IsMedicalGap>false</b:IsMedicalGap>
					<b:IsValidQuote>true</b:IsValidQuote>
					<b:LifeDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MedicalAidResult i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MotorWarrantyBenefits i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:OnlineUrl i:nil=""true""/>
					<b:PersonPk>7340912</b:PersonPk>
					<b:PersonalLoanDetails i:nil=""true""/>
					<b:PersonalLoanDetailsInformation i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonalLoanPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonsDetails xmlns:c=""http://schemas.datacontract.org/2004/07/"">
						<c:AgentCallBackRequested>false</c:AgentCallBackRequested>
						<c:AllowITCCheck>false</c:AllowITCCheck>
						<c:AllowMarketing>false</c:AllowMarketing>
						<c:BusinessName i:nil=""true""/>
						<c:CampaignId/>
						<c:ClearCreditRecord>false</c:ClearCreditRecord>
						<c:CompanyCode i:nil=""true""/>
						<c:ContactNumber i:nil=""true""/>
						<c:CreatedBy i:nil=""true""/>
						<c:DateOfBirth>1995-01-01T00:00:00</c:DateOfBirth>
						<c:EarnMoreThan6500>false</c:EarnMoreThan6500>
						<c:EmailAddress>alex.tester@mail.example</c:EmailAddress>
						<c:FirstName>Alex</c:FirstName>
						<c:FullAddress/>
						<c:Gender>Male</c:Gender>
						<c:HasCover>false</c:HasCover>
						<c:HomeloanReason/>
						<c:IPAddress/>
						<c:IdNumber/>
						<c:IsBusinessPolicyHolder>false</c:IsBusinessPolicyHolder>
						<c:IsRegularDriver>true</c:IsRegularDriver>
						<c:LastName>Tester</c:LastName>
						<c:LowestQuoteCallBack>false</c:LowestQuoteCallBack>
						<c:MaritalStatus>Single</c:MaritalStatus>
						<c:MobileNumber>0820000000</c:MobileNumber>
						<c:MonthlyIncome>0</c:MonthlyIncome>
						<c:OwnProperty>false</c:OwnProperty>
						<c:PersonId>00000000-0000-0000-0000-000000000000</c:PersonId>
						<c:PersonSuburb i:nil=""true"" xmlns:d=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<c:PersonSuburbNew i:nil=""true""/>
						<c:QuoteType>Website</c:QuoteType>
						<c:ResidentialStatus i:nil=""true""/>
						<c:SACitizen>false</c:SACitizen>
						<c:SADriversLicense>false</c:SADriversLicense>
						<c:SuburbName i:nil=""true""/>
						<c:SuburbPostalCode i:nil=""true""/>
						<c:SuburbSequenceNumber/>
						<c:TotalDebt>0</c:TotalDebt>
						<c:TotalMonthlyRepayments>0</c:TotalMonthlyRepayments>
						<c:UserAgent/>
						<c:VDN/>
					</b:PersonsDetails>
					<b:PetMedicalAidDetail i:nil=""true""/>
					<b:Pk>38709872</b:Pk>
					<b:PlanType/>
					<b:Premium>0</b:Premium>
					<b:PremiumDescription i:nil=""true""/>
					<b:ProductDetail>
						<b:CarInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:CashSynopsis/>
						<b:CellphoneCoverInsuranceDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:FleetTrackingDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LogoUrl>//www.quotes.example/Images/dialdirect-logo.png</b:LogoUrl>
						<b:MedicalGapBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:MedicalInsuranceDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:Name>Dial Direct Dents &amp; Scratches</b:Name>
						<b:ProductType>DentsAndScratches</b:ProductType>
						<b:ReadMoreURL>/more/dial-direct-scratch-and-dents-2020.pdf</b:ReadMoreURL>
						<b:RentSynopsis i:nil=""true""/>
						<b:Synopsis>&lt;ul class=""incl""&gt;&#xD;
&lt;li&gt;Dialdirect offers you an easy solution for small scratches, chips &amp; dents with Touch-Up.&lt;/li&gt;  &#xD;
&lt;li&gt;If you claim on this policy, your Cash Back Bonus will stay unaffected.&lt;/li&gt;&#xD;
&lt;li&gt;Three year guarantee on all repairs.&lt;/li&gt;&#xD;
&lt;li&gt;Free vehicle licence renewal benefit included.&lt;/li&gt;&#xD;
&lt;/ul&gt;&lt;p style=""font-size: 10px;color:#909090""&gt;Terms and conditions apply. Dial Direct is an authorised financial services provider (FSP licence number: 15259)&lt;/p&gt;</b:Synopsis>
					</b:ProductDetail>
					<b:QuoteAccepted>false</b:QuoteAccepted>
					<b:ReferenceNo i:nil=""true""/>
					<b:SavingsAccountResults i:nil=""true""/>
					<b:ServiceErrors i:nil=""true""/>
					<b:TotalPremium>122.57</b:TotalPremium>
					<b:TravelDetails i:nil=""true""/>
					<b:VehicleFinanceDetail i:nil=""true""/>
					<b:VehicleFinanceResponse i:nil=""true""/>
					<b:VehiclePartnerBenefitDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleQuotes i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleRefinanceDetail i:nil=""true""/>
					<b:Xml i:nil=""true""/>
					<b:_contentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:additionalInfo i:nil=""true""/>
				</b:QuoteResult>
				<b:QuoteResult>
					<b:BroadbandPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BuildingPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:BusinessNonMotorPremiums i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CellphoneResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:Company>
						<b:CompanyReadMore>&lt;p&gt;Today's busy women want the comfort that comes from knowing that they have cover with care. That's where choosing the right insurance product can make the difference between just having your car insured, or having a lifestyle insurance solution that caters for life's unexpected eventualities.&lt;/p&gt;&lt;p&gt;&amp;nbsp;&lt;/p&gt;&lt;p&gt;1st for Women Insurance understands women's unique insurance needs by offering affordable car, home and business insurance, as well as additional value-added products that meet your needs as a woman.&lt;/p&gt;&lt;p&gt;&amp;nbsp;&lt;/p&gt;&lt;p&gt;&lt;strong&gt;1st for Women offers you:&lt;/strong&gt;&lt;/p&gt;&lt;ul class=""ul-listed-indent""&gt;&lt;li&gt;Handbag cover of R3000 incl. with home insurance.&lt;/li&gt;&lt;li&gt;Looking after women in need through the 1st for Women trust&lt;/li&gt;&lt;li&gt;Option to take out Cash Back Plus (no claims bonus)&lt;/li&gt;&lt;/ul&gt;&lt;p&gt;&amp;nbsp;&lt;/p&gt;&lt;p&gt;1st for Women Insurance Company Ltd is an authorised financial services provider (FSP licence number: 15261).&lt;/p&gt;</b:CompanyReadMore>
						<b:LogoUrl>//www.quotes.example/Images/Web/ffw.png</b:LogoUrl>
						<b:Name>1st for Women</b:Name>
						<b:Pk>28</b:Pk>
					</b:Company>
					<b:ContentDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:ContentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:CoverText i:nil=""true""/>
					<b:CoverType/>
					<b:CreditCardQuoteResults i:nil=""true""/>
					<b:DebtManagementResult i:nil=""true""/>
					<b:DirectAxisLoadId>0</b:DirectAxisLoadId>
					<b:Excess>0</b:Excess>
					<b:ExcessDescription i:nil=""true""/>
					<b:FinCheckDetails i:nil=""true""/>
					<b:FleetTrackingResults i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:HomeLoanResult i:nil=""true""/>
					<b:ITCQuote>false</b:ITCQuote>
					<b:InsuredValue>0</b:InsuredValue>
					<b:IsMedicalGap>false</b:IsMedicalGap>
					<b:IsValidQuote>true</b:IsValidQuote>
					<b:LifeDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MedicalAidResult i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:MotorWarrantyBenefits i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:OnlineUrl i:nil=""true""/>
					<b:PersonPk>7340912</b:PersonPk>
					<b:PersonalLoanDetails i:nil=""true""/>
					<b:PersonalLoanDetailsInformation i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonalLoanPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:PersonsDetails xmlns:c=""http://schemas.datacontract.org/2004/07/"">
						<c:AgentCallBackRequested>false</c:AgentCallBackRequested>
						<c:AllowITCCheck>false</c:AllowITCCheck>
						<c:AllowMarketing>false</c:AllowMarketing>
						<c:BusinessName i:nil=""true""/>
						<c:CampaignId/>
						<c:ClearCreditRecord>false</c:ClearCreditRecord>
						<c:CompanyCode i:nil=""true""/>
						<c:ContactNumber i:nil=""true""/>
						<c:CreatedBy i:nil=""true""/>
						<c:DateOfBirth>1995-01-01T00:00:00</c:DateOfBirth>
						<c:EarnMoreThan6500>false</c:EarnMoreThan6500>
						<c:EmailAddress>alex.tester@mail.example</c:EmailAddress>
						<c:FirstName>Alex</c:FirstName>
						<c:FullAddress/>
						<c:Gender>Male</c:Gender>
						<c:HasCover>false</c:HasCover>
						<c:HomeloanReason/>
						<c:IPAddress/>
						<c:IdNumber/>
						<c:IsBusinessPolicyHolder>false</c:IsBusinessPolicyHolder>
						<c:IsRegularDriver>true</c:IsRegularDriver>
						<c:LastName>Tester</c:LastName>
						<c:LowestQuoteCallBack>false</c:LowestQuoteCallBack>
						<c:MaritalStatus>Single</c:MaritalStatus>
						<c:MobileNumber>0820000000</c:MobileNumber>
						<c:MonthlyIncome>0</c:MonthlyIncome>
						<c:OwnProperty>false</c:OwnProperty>
						<c:PersonId>00000000-0000-0000-0000-000000000000</c:PersonId>
						<c:PersonSuburb i:nil=""true"" xmlns:d=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<c:PersonSuburbNew i:nil=""true""/>
						<c:QuoteType>Website</c:QuoteType>
						<c:ResidentialStatus i:nil=""true""/>
						<c:SACitizen>false</c:SACitizen>
						<c:SADriversLicense>false</c:SADriversLicense>
						<c:SuburbName i:nil=""true""/>
						<c:SuburbPostalCode i:nil=""true""/>
						<c:SuburbSequenceNumber/>
						<c:TotalDebt>0</c:TotalDebt>
						<c:TotalMonthlyRepayments>0</c:TotalMonthlyRepayments>
						<c:UserAgent/>
						<c:VDN/>
					</b:PersonsDetails>
					<b:PetMedicalAidDetail i:nil=""true""/>
					<b:Pk>38709873</b:Pk>
					<b:PlanType/>
					<b:Premium>0</b:Premium>
					<b:PremiumDescription i:nil=""true""/>
					<b:ProductDetail>
						<b:CarInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:CashSynopsis/>
						<b:CellphoneCoverInsuranceDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:FleetTrackingDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LifeInsuranceBenefitDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:LogoUrl>//www.quotes.example/Images/ffw.png</b:LogoUrl>
						<b:MedicalGapBenefit i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:MedicalInsuranceDetails i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
						<b:Name>FFW Dents &amp; Scratches</b:Name>
						<b:ProductType>DentsAndScratches</b:ProductType>
						<b:ReadMoreURL>/more/ffw_scratch_and_dents_2020.pdf</b:ReadMoreURL>
						<b:RentSynopsis i:nil=""true""/>
						<b:Synopsis>&lt;ul class=""incl""&gt;&#xD;
&lt;li&gt;Cover for minor chips, dents and scratches  with a 3 year guarantee.&lt;/li&gt;&#xD;
&lt;li&gt;No excess&lt;/li&gt;&#xD;
&lt;li&gt;Claims don’t affect your car insurance policy or your Cash Back Plus payout.&lt;/li&gt;&lt;/ul&gt;&#xD;
&lt;p style=""font-size: 10px;color:#909090""&gt;First for Women Insurance Company Limited is an authorised financial services provider (FSP licence number: 15261).&lt;br /&gt;&lt;/p&gt;</b:Synopsis>
					</b:ProductDetail>
					<b:QuoteAccepted>false</b:QuoteAccepted>
					<b:ReferenceNo i:nil=""true""/>
					<b:SavingsAccountResults i:nil=""true""/>
					<b:ServiceErrors i:nil=""true""/>
					<b:TotalPremium>126.14</b:TotalPremium>
					<b:TravelDetails i:nil=""true""/>
					<b:VehicleFinanceDetail i:nil=""true""/>
					<b:VehicleFinanceResponse i:nil=""true""/>
					<b:VehiclePartnerBenefitDetail i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleQuotes i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:VehicleRefinanceDetail i:nil=""true""/>
					<b:Xml i:nil=""true""/>
					<b:_contentPremium i:nil=""true"" xmlns:c=""http://schemas.datacontract.org/2004/07/Hippo.Entities""/>
					<b:additionalInfo i:nil=""true""/>
				</b:QuoteResult>
			</GetQuotesResult>
		</GetQuotesResponse>
	</s:Body>
</s:Envelope>";
    }
}
