using System;


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://via-donau.org/wlm-service/")]
public class wlm_info_type {
    
    private string wtw_sField;
    
    private string wtwnameField;
    
    private decimal section_startField;
    
    private decimal section_endField;
    
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://ienc.openecdis.org/", Order=0)]
    public string wtw_s {
        get {
            return this.wtw_sField;
        }
        set {
            this.wtw_sField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public string wtwname {
        get {
            return this.wtwnameField;
        }
        set {
            this.wtwnameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public decimal section_start {
        get {
            return this.section_startField;
        }
        set {
            this.section_startField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    public decimal section_end {
        get {
            return this.section_endField;
        }
        set {
            this.section_endField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmInfo", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmInfoRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=0)]
    public System.DateTime request_time;
    
    public wlmInfoRequest() {
    }
    
    public wlmInfoRequest(System.DateTime request_time) {
        this.request_time = request_time;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmInfoResponse", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmInfoResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("wlm_info_list")]
    public wlm_info_type[] wlm_info_list;
    
    public wlmInfoResponse() {
    }
    
    public wlmInfoResponse(wlm_info_type[] wlm_info_list) {
        this.wlm_info_list = wlm_info_list;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlc {
    
    private wlcHeader headerField;
    
    private wlcWtw_section[] wtw_sectionField;
    
    private wlcGauge[] gaugeField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public wlcHeader header {
        get {
            return this.headerField;
        }
        set {
            this.headerField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("wtw_section", Order=1)]
    public wlcWtw_section[] wtw_section {
        get {
            return this.wtw_sectionField;
        }
        set {
            this.wtw_sectionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("gauge", Order=2)]
    public wlcGauge[] gauge {
        get {
            return this.gaugeField;
        }
        set {
            this.gaugeField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcHeader {
    
    private wlcHeaderWtwname wtwnameField;
    
    private string[] wtw_sField;
    
    private System.DateTime prod_timeField;
    
    private System.DateTime period_fromField;
    
    private bool period_fromFieldSpecified;
    
    private System.DateTime period_toField;
    
    private bool period_toFieldSpecified;
    
    private System.DateTime nextField;
    
    private bool nextFieldSpecified;
    
    private string producerField;
    
    private wlcHeaderVerdat verdatField;
    
    private bool verdatFieldSpecified;
    
    private System.DateTime iENC_fromField;
    
    private bool iENC_fromFieldSpecified;
    
    private System.DateTime iENC_toField;
    
    private bool iENC_toFieldSpecified;
    
    private wlcHeaderReflev reflevField;
    
    private bool reflevFieldSpecified;
    
    private wlcHeaderUnits unitsField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public wlcHeaderWtwname wtwname {
        get {
            return this.wtwnameField;
        }
        set {
            this.wtwnameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("wtw_s", Order=1)]
    public string[] wtw_s {
        get {
            return this.wtw_sField;
        }
        set {
            this.wtw_sField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public System.DateTime prod_time {
        get {
            return this.prod_timeField;
        }
        set {
            this.prod_timeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    public System.DateTime period_from {
        get {
            return this.period_fromField;
        }
        set {
            this.period_fromField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool period_fromSpecified {
        get {
            return this.period_fromFieldSpecified;
        }
        set {
            this.period_fromFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    public System.DateTime period_to {
        get {
            return this.period_toField;
        }
        set {
            this.period_toField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool period_toSpecified {
        get {
            return this.period_toFieldSpecified;
        }
        set {
            this.period_toFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    public System.DateTime next {
        get {
            return this.nextField;
        }
        set {
            this.nextField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool nextSpecified {
        get {
            return this.nextFieldSpecified;
        }
        set {
            this.nextFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    public string producer {
        get {
            return this.producerField;
        }
        set {
            this.producerField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    public wlcHeaderVerdat verdat {
        get {
            return this.verdatField;
        }
        set {
            this.verdatField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool verdatSpecified {
        get {
            return this.verdatFieldSpecified;
        }
        set {
            this.verdatFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=8)]
    public System.DateTime IENC_from {
        get {
            return this.iENC_fromField;
        }
        set {
            this.iENC_fromField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IENC_fromSpecified {
        get {
            return this.iENC_fromFieldSpecified;
        }
        set {
            this.iENC_fromFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=9)]
    public System.DateTime IENC_to {
        get {
            return this.iENC_toField;
        }
        set {
            this.iENC_toField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IENC_toSpecified {
        get {
            return this.iENC_toFieldSpecified;
        }
        set {
            this.iENC_toFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=10)]
    public wlcHeaderReflev reflev {
        get {
            return this.reflevField;
        }
        set {
            this.reflevField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool reflevSpecified {
        get {
            return this.reflevFieldSpecified;
        }
        set {
            this.reflevFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=11)]
    public wlcHeaderUnits units {
        get {
            return this.unitsField;
        }
        set {
            this.unitsField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcHeaderWtwname {
    
    private decimal startField;
    
    private decimal endField;
    
    private string valueField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal start {
        get {
            return this.startField;
        }
        set {
            this.startField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal end {
        get {
            return this.endField;
        }
        set {
            this.endField = value;
        }
    }
    
    [System.Xml.Serialization.XmlTextAttribute(DataType="Name")]
    public string Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcHeaderUnits {
    
    private wlcHeaderUnitsHunits hunitsField;
    
    private wlcHeaderUnitsWlunits wlunitsField;
    
    private wlcHeaderUnitsVelunits velunitsField;
    
    private bool velunitsFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public wlcHeaderUnitsHunits hunits {
        get {
            return this.hunitsField;
        }
        set {
            this.hunitsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public wlcHeaderUnitsWlunits wlunits {
        get {
            return this.wlunitsField;
        }
        set {
            this.wlunitsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public wlcHeaderUnitsVelunits velunits {
        get {
            return this.velunitsField;
        }
        set {
            this.velunitsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool velunitsSpecified {
        get {
            return this.velunitsFieldSpecified;
        }
        set {
            this.velunitsFieldSpecified = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcWtw_section {
    
    private string wtw_sField;
    
    private wlcWtw_sectionTi_s[] ti_sField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public string wtw_s {
        get {
            return this.wtw_sField;
        }
        set {
            this.wtw_sField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ti_s", Order=1)]
    public wlcWtw_sectionTi_s[] ti_s {
        get {
            return this.ti_sField;
        }
        set {
            this.ti_sField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcWtw_sectionTi_s {
    
    private System.DateTime tiField;
    
    private bool pField;
    
    private decimal aField;
    
    private bool aFieldSpecified;
    
    private decimal fField;
    
    private wlcWtw_sectionTi_sT[] tField;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public System.DateTime ti {
        get {
            return this.tiField;
        }
        set {
            this.tiField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public bool p {
        get {
            return this.pField;
        }
        set {
            this.pField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public decimal a {
        get {
            return this.aField;
        }
        set {
            this.aField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool aSpecified {
        get {
            return this.aFieldSpecified;
        }
        set {
            this.aFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    public decimal f {
        get {
            return this.fField;
        }
        set {
            this.fField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("t", Order=4)]
    public wlcWtw_sectionTi_sT[] t {
        get {
            return this.tField;
        }
        set {
            this.tField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcWtw_sectionTi_sT {
    
    private decimal wField;
    
    private decimal vField;
    
    private bool vFieldSpecified;
    
    private decimal valueField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal w {
        get {
            return this.wField;
        }
        set {
            this.wField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal v {
        get {
            return this.vField;
        }
        set {
            this.vField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool vSpecified {
        get {
            return this.vFieldSpecified;
        }
        set {
            this.vFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public decimal Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ienc.openecdis.org/")]
public class wlcGauge {
    
    private string gauge_IDField;
    
    private System.DateTime tiField;
    
    private bool pField;
    
    private decimal aField;
    
    private bool aFieldSpecified;
    
    private string conditionField;
    
    private decimal zero_elevatField;
    
    private decimal readingField;
    
    private decimal velocityField;
    
    private bool velocityFieldSpecified;
    
    [System.Xml.Serialization.XmlElementAttribute(Order=0)]
    public string gauge_ID {
        get {
            return this.gauge_IDField;
        }
        set {
            this.gauge_IDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public System.DateTime ti {
        get {
            return this.tiField;
        }
        set {
            this.tiField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public bool p {
        get {
            return this.pField;
        }
        set {
            this.pField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=3)]
    public decimal a {
        get {
            return this.aField;
        }
        set {
            this.aField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool aSpecified {
        get {
            return this.aFieldSpecified;
        }
        set {
            this.aFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=4)]
    public string condition {
        get {
            return this.conditionField;
        }
        set {
            this.conditionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=5)]
    public decimal zero_elevat {
        get {
            return this.zero_elevatField;
        }
        set {
            this.zero_elevatField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=6)]
    public decimal reading {
        get {
            return this.readingField;
        }
        set {
            this.readingField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Order=7)]
    public decimal velocity {
        get {
            return this.velocityField;
        }
        set {
            this.velocityField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool velocitySpecified {
        get {
            return this.velocityFieldSpecified;
        }
        set {
            this.velocityFieldSpecified = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmByPosition", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmByPositionRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=0)]
    public decimal latitude;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=1)]
    public decimal longitude;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=2)]
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> matching_radius;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=3)]
    public System.DateTime request_time;
    
    public wlmByPositionRequest() {
    }
    
    public wlmByPositionRequest(decimal latitude, decimal longitude, System.Nullable<decimal> matching_radius, System.DateTime request_time) {
        this.latitude = latitude;
        this.longitude = longitude;
        this.matching_radius = matching_radius;
        this.request_time = request_time;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmByPositionResponse", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmByPositionResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=0)]
    public wlm_status_code_type wlm_status_code;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=1)]
    [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
    [System.Xml.Serialization.XmlArrayItemAttribute("wlc", Namespace="http://ienc.openecdis.org/", IsNullable=false)]
    public wlc[] wlm_file_list;
    
    public wlmByPositionResponse() {
    }
    
    public wlmByPositionResponse(wlm_status_code_type wlm_status_code, wlc[] wlm_file_list) {
        this.wlm_status_code = wlm_status_code;
        this.wlm_file_list = wlm_file_list;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmBySection", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmBySectionRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://ienc.openecdis.org/", Order=0)]
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://ienc.openecdis.org/")]
    public string wtw_s;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=1)]
    public decimal section_start;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=2)]
    public decimal section_end;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=3)]
    public System.DateTime request_time;
    
    public wlmBySectionRequest() {
    }
    
    public wlmBySectionRequest(string wtw_s, decimal section_start, decimal section_end, System.DateTime request_time) {
        this.wtw_s = wtw_s;
        this.section_start = section_start;
        this.section_end = section_end;
        this.request_time = request_time;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="wlmBySectionResponse", WrapperNamespace="http://via-donau.org/wlm-service/", IsWrapped=true)]
public class wlmBySectionResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=0)]
    public wlm_status_code_type wlm_status_code;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://via-donau.org/wlm-service/", Order=1)]
    [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
    [System.Xml.Serialization.XmlArrayItemAttribute("wlc", Namespace="http://ienc.openecdis.org/", IsNullable=false)]
    public wlc[] wlm_file_list;
    
    public wlmBySectionResponse() {
    }
    
    public wlmBySectionResponse(wlm_status_code_type wlm_status_code, wlc[] wlm_file_list) {
        this.wlm_status_code = wlm_status_code;
        this.wlm_file_list = wlm_file_list;
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class WlmServiceInterfaceClient : System.ServiceModel.ClientBase<WlmServiceInterface>, WlmServiceInterface {
    
    public WlmServiceInterfaceClient() {
    }
    
    public WlmServiceInterfaceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public WlmServiceInterfaceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public WlmServiceInterfaceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public WlmServiceInterfaceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public wlmInfoResponse wlmInfo(wlmInfoRequest request) {
        return base.Channel.wlmInfo(request);
    }
    
    public System.Threading.Tasks.Task<wlmInfoResponse> wlmInfoAsync(wlmInfoRequest request) {
        return base.Channel.wlmInfoAsync(request);
    }
    
    public wlmByPositionResponse wlmByPosition(wlmByPositionRequest request) {
        return base.Channel.wlmByPosition(request);
    }
    
    public System.Threading.Tasks.Task<wlmByPositionResponse> wlmByPositionAsync(wlmByPositionRequest request) {
        return base.Channel.wlmByPositionAsync(request);
    }
    
    public wlmBySectionResponse wlmBySection(wlmBySectionRequest request) {
        return base.Channel.wlmBySection(request);
    }
    
    public System.Threading.Tasks.Task<wlmBySectionResponse> wlmBySectionAsync(wlmBySectionRequest request) {
        return base.Channel.wlmBySectionAsync(request);
    }
}
